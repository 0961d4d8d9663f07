/*
 * Builds the scene from an XML preset in the source TextAsset. Init parses the text into a
 * PresetInfo. For each palette entry it registers a clone limit and creates the first palette
 * copies. It then instantiates, positions and adds each listed element to the matrix. One frame
 * later, it wires the listed connections by simulating clicks on pairs of contact pads.
 * ElecticComponent.Clone also uses CloneFromPrefab to make palette copies. Type strings map to
 * component classes in both switches of Init; an unknown type is skipped.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Globalization;

public class ElementInitializer : MonoBehaviour {

    /// <summary>
    /// When this is null, GetInfo returns null and Init does nothing.
    /// </summary>
    public TextAsset source;

    // Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    /// <summary>
    /// One parsed element node. A missing or unparsable number stays 0, a missing Name becomes an
    /// empty string, and type stays null without its attribute.
    /// </summary>
    struct ElementInfo
    {
        public int id;
        public string type;
        public string name;
        /// <summary>
        /// Matrix cell handed to NearestFreePositionToMatrixCoordinate.
        /// </summary>
        public int positionI;
        public int positionJ;
        /// <summary>
        /// Degrees about the world Y axis.
        /// </summary>
        public int rotation;
        public float voltage;
        public float amperage;
        public float resistance;
        /// <summary>
        /// Clone limit, with the meanings used by CloneManager; Init reads it only for palette
        /// entries.
        /// </summary>
        public int numberOfInstance;
    }

    /// <summary>
    /// elementAId and elementBId refer to ElementInfo.id values from the Elements section. Pad
    /// names are compared with contact pad GameObject names.
    /// </summary>
    struct ConnectionInfo
    {
        public int id;
        public int elementAId;
        public string elementApadName;
        public int elementBId;
        public string elementBpadName;
    }

    /// <summary>
    /// Searched by the runtime type of each prefab's ElecticComponent. A prefab lacking that
    /// component makes the lookup throw.
    /// </summary>
    public GameObject[] prefabs;

    /// <summary>
    /// XML names. id and type are read as attributes of element nodes, while id is also read as a
    /// child element inside ElementA and ElementB. All others are child elements.
    /// </summary>
    private const string ELEMENTS = "Elements";
    private const string CONNECTIONS = "Connections";
    private const string PALETTE_ELEMENTS = "PaletteElements";
    private const string NAME = "Name";
    private const string ID = "id";
    private const string TYPE = "type";
    private const string POSITION = "Position";
    private const string I = "I";
    private const string J = "J";
    private const string ROTATION = "Rotation";
    private const string VOLTAGE = "Voltage";
    private const string RESISTANCE = "Resistance";
    private const string AMPERAGE = "Amperage";
    private const string DATA = "Data";
    private const string NUMBER_OF_INSTANCE = "NumberOfInstance";
    private const string CONNECTION = "Connection";
    private const string ELEMENT_A = "ElementA";
    private const string ELEMENT_B = "ElementB";
    private const string PAD_NAME = "PadName";
    /// <summary>
    /// Holds the three lists parsed from the preset's top-level sections.
    /// </summary>
    private class PresetInfo {

        private List<ElementInfo> elementsInfo;
        private List<ConnectionInfo> connectionsInfo;
        private List<ElementInfo> paletteElementsInfo;

        public List<ElementInfo> ElementsInfo { get { return elementsInfo; } }
        public List<ConnectionInfo> ConnectionsInfo { get { return connectionsInfo; } }
        public List<ElementInfo> PaletteElementsInfo { get { return paletteElementsInfo; } }

        public PresetInfo(List<ElementInfo> _elementsInfo, List<ConnectionInfo> _connectionsInfo, List<ElementInfo> _paletteElementsInfo) {
            elementsInfo = _elementsInfo;
            connectionsInfo = _connectionsInfo;
            paletteElementsInfo = _paletteElementsInfo;
        }
    }

    public void Init(PlayGround playground) { 
        var info = GetInfo();
        if (info != null)
        {
            // Each palette entry registers its type's limit and makes its initial palette copies;
            // entries with an unknown type are ignored.
            foreach (var palElem in info.PaletteElementsInfo)
            {              
                switch (palElem.type)
                {
                    case "battery": FirstInitPalleteElement<ECBattery>(palElem, playground); break;
                    case "resistor": FirstInitPalleteElement<ECResistor>(palElem, playground); break;
                    case "switcher": FirstInitPalleteElement<ECSwitcher>(palElem, playground); break;
                    case "lamp": FirstInitPalleteElement<ECLamp>(palElem, playground); break;
                    case "ammeter": FirstInitPalleteElement<ECAmmeter>(palElem, playground); break;
                    case "voltmeter": FirstInitPalleteElement<ECVoltmeter>(palElem, playground); break;
                    default: break;
                }

            
            }

            // Maps preset ids to created components for Connect. A repeated id replaces the
            // earlier entry, and an element of unknown type gets no entry.
            var placed = new Dictionary<int, ElecticComponent>();
            foreach (var elem in info.ElementsInfo)
            {
                ElecticComponent newElem = null;
                switch (elem.type)
                {
                    // false keeps placed elements out of the palette, and they are not counted by
                    // CloneManager.
                    case "battery": newElem = CloneFromPrefab<ECBattery>(playground,false);  break;
                    case "resistor": newElem = CloneFromPrefab<ECResistor>(playground,false); break;
                    case "switcher": newElem = CloneFromPrefab<ECSwitcher>(playground, false); break;
                    case "lamp": newElem = CloneFromPrefab<ECLamp>(playground, false); break;
                    case "ammeter": newElem = CloneFromPrefab<ECAmmeter>(playground, false); break;
                    case "voltmeter": newElem = CloneFromPrefab<ECVoltmeter>(playground, false); break;
                    default: break;
                }
                if (newElem!=null)
                {
                    // These assignments happen before the new object's Start, so CustomStart
                    // copies them into its circuit element.
                    newElem.name = elem.name;
                    newElem.amperage = elem.amperage;
                    newElem.voltage = elem.voltage;
                    newElem.resistance = elem.resistance;
                    // The element goes to the nearest free position the playground reports for the
                    // requested cell, not necessarily that cell.
                    var freePos=playground.NearestFreePositionToMatrixCoordinate(elem.positionI,elem.positionJ);
                    newElem.transform.position = freePos;
                    newElem.transform.Rotate(0, elem.rotation, 0, Space.World);
                    playground.AddToPlane(newElem);
                    newElem.AddComponentToMatrix();
                    placed[elem.id] = newElem;
                }
            }
            // Wiring is deferred to a coroutine so that it happens after the new components have
            // started.
            StartCoroutine(Connect(info.ConnectionsInfo, placed));
        }
        else { }
    }

    // The preset's pads are clicked once the placed elements have started (their circuit elements exist)
    private IEnumerator Connect(List<ConnectionInfo> connections, Dictionary<int, ElecticComponent> placed) {
        yield return null;
        // Each connection clicks pad A and then pad B through the mover, the same path a user's
        // clicks take. An id with no entry in placed throws KeyNotFoundException.
        foreach (var conn in connections)
        {
            ClickPad(placed[conn.elementAId], conn.elementApadName);
            ClickPad(placed[conn.elementBId], conn.elementBpadName);
        }
    }

    private void ClickPad(ElecticComponent eComponent, string padName) {
        // First throws when no pad has that name, including a null name from a connection without
        // ElementA or ElementB.
        eComponent.GetComponent<ComponentMover>().ClickOnContactPad(eComponent.contactPads.First(x => x.name == padName));
    }

    private void FirstInitPalleteElement<T>(ElementInfo info, PlayGround playground) {
        // Values below -1 skip the type entirely, so no limit is registered and CanBeClone stays
        // false for it.
        if (info.numberOfInstance < -1)
        {
            return;
        }
        // Starts the count at 0; if the type was registered before, Init keeps the old count.
        ElecticComponent.CloneMan.Init<T>(info.numberOfInstance, 0);
        // -1 and 1 each get one counted palette copy. For example, 1 leads to count 1, and
        // CanBeClone then gives 1 < 1, which is false.
        if (info.numberOfInstance == -1 || info.numberOfInstance == 1)
        {
            var elem = CloneFromPrefab<T>(playground,true);
            if (elem != null)
            {
                ElecticComponent.CloneMan.CountUpBy(elem);
            }
        }
        
        else if(info.numberOfInstance == 0 || info.numberOfInstance > 1)
        {
            var elem1 = CloneFromPrefab<T>(playground, true);
            var elem2 = CloneFromPrefab<T>(playground, true);
            if (elem1!=null && elem2!=null)
            {
                ElecticComponent.CloneMan.CountUpBy(elem1);
                ElecticComponent.CloneMan.CountUpBy(elem2);
            }         
            
        }
    }

    private PresetInfo GetInfo() {
        // Missing sections leave these empty, so Init always receives lists rather than null.
        List<ElementInfo> elementsInfo=new List<ElementInfo>();
        List<ConnectionInfo> connectionsInfo=new List<ConnectionInfo>();
        List<ElementInfo> paletteElements=new List<ElementInfo>();
        if (source != null)
        {            
            // Malformed XML makes XDocument.Parse throw.
            XDocument sourceDoc = XDocument.Parse(source.text);
            // Only direct children of the root are checked; a repeated section name replaces the
            // earlier result.
            foreach (var subElem in sourceDoc.Root.Elements())
            {                
                if (subElem.Name == ELEMENTS)
                {
                    elementsInfo = ParseElements(subElem.Elements());
                }

                if (subElem.Name == CONNECTIONS)
                {
                    connectionsInfo = ParseConnections(subElem.Elements());
                }

                if (subElem.Name == PALETTE_ELEMENTS)
                {
                    paletteElements = ParsePaletteElements(subElem.Elements());

                }
            }
            return new PresetInfo(elementsInfo, connectionsInfo,paletteElements);        
        }
        return null;
    }


    private List<ElementInfo> ParseElements(IEnumerable<XElement> elements) {

        var elementInfos = new List<ElementInfo>();

        foreach (var elem in elements)
        {
            var info=ParseElementInfo(elem);
            elementInfos.Add(info);
        }

        return elementInfos;
    }

    private ElementInfo ParseElementInfo(XElement nodeElement) {
        var elInfo = new ElementInfo();

        // An unparsable id leaves 0; an absent type attribute leaves null, which matches no case
        // in Init.
        foreach (var attr in nodeElement.Attributes())
        {
            if (attr.Name.LocalName == ID)
            {
                int.TryParse(attr.Value, out elInfo.id);
            }
            if (attr.Name.LocalName == TYPE)
            {
                elInfo.type = attr.Value;
            }
        }

        elInfo.name = SafeGetValue(nodeElement, NAME);          
        // Invariant culture makes decimals parse with a dot on any locale. The int fields below
        // use the current culture.
        float.TryParse(SafeGetValue(nodeElement, AMPERAGE), NumberStyles.Float, CultureInfo.InvariantCulture, out elInfo.amperage);
        float.TryParse(SafeGetValue(nodeElement, VOLTAGE), NumberStyles.Float, CultureInfo.InvariantCulture, out elInfo.voltage);
        float.TryParse(SafeGetValue(nodeElement, RESISTANCE), NumberStyles.Float, CultureInfo.InvariantCulture, out elInfo.resistance);
        int.TryParse(SafeGetValue(nodeElement, ROTATION), out elInfo.rotation);
        int.TryParse(SafeGetValue(nodeElement, NUMBER_OF_INSTANCE), out elInfo.numberOfInstance);

        // Descendants searches at any depth, so the first Position anywhere under the node is
        // used, and SafeGetValue likewise takes the first match.
        var positionNodes = nodeElement.Descendants(POSITION);
        if (positionNodes.Any())
        {
            var position = positionNodes.First();
            int.TryParse(SafeGetValue(position, I), out elInfo.positionI);
            int.TryParse(SafeGetValue(position, J), out elInfo.positionJ);
        }
        return elInfo;
    }


    private List<ConnectionInfo> ParseConnections(IEnumerable<XElement> elements) {

        var connectionInfos = new List<ConnectionInfo>();

        foreach (var elem in elements)
        {
            var info = ParseConnectionInfo(elem);
            connectionInfos.Add(info);
        }
        return connectionInfos;
    }

    private ConnectionInfo ParseConnectionInfo(XElement nodeElement) {
        var connInfo = new ConnectionInfo();
        foreach (var attr in nodeElement.Attributes())
        {
            if (attr.Name.LocalName == ID)
            {
                int.TryParse(attr.Value, out connInfo.id);
            }
        }

        // Without an ElementA or ElementB child, that side keeps id 0 and a null pad name.
        var elementAnodes = nodeElement.Descendants(ELEMENT_A);
        if (elementAnodes.Any())
        {
            var elementA = elementAnodes.First();
            int.TryParse(SafeGetValue(elementA, ID), out connInfo.elementAId);
            connInfo.elementApadName = SafeGetValue(elementA, PAD_NAME);
        }

        var elementBnodes = nodeElement.Descendants(ELEMENT_B);
        if (elementBnodes.Any())
        {
            var elementB = elementBnodes.First();
            int.TryParse(SafeGetValue(elementB, ID), out connInfo.elementBId);
            connInfo.elementBpadName = SafeGetValue(elementB, PAD_NAME);
        }

        return connInfo;
    }

    /// <summary>
    /// Parsed exactly like placed elements; for these entries Init reads only type and
    /// NumberOfInstance.
    /// </summary>
    private List<ElementInfo> ParsePaletteElements(IEnumerable<XElement> elements) {
        var elementInfos = new List<ElementInfo>();

        foreach (var elem in elements)
        {
            var info = ParseElementInfo(elem);
            elementInfos.Add(info);
        }

        return elementInfos;
    }




    /// <summary>
    /// Returns the text of the first descendant with that name, or an empty string. The callers'
    /// TryParse then turns an empty result into 0.
    /// </summary>
    private string SafeGetValue(XElement nodeElement, string name) {
        if (nodeElement == null || name == null)
        {
            return string.Empty;
        }
        var nodes = nodeElement.Descendants(name);
        if (nodes.Any())
        {
            return nodes.First().Value;
        }
        return string.Empty;
    }


    public ElecticComponent CloneFromPrefab<T>(PlayGround playground, bool addToPalette=true)
    {
        
        
        // Compares exact runtime types, so a prefab whose component is a subclass of T does not
        // match.
        var definedPrefabs = prefabs.ToList().Where(x =>          
             x.GetComponent<ElecticComponent>().GetType()==typeof(T)
        );
        if (definedPrefabs.Any())
        {
            var prefabArr = definedPrefabs.ToArray();
            // When several prefabs match, only the first is used.
            var gameObject=(GameObject)GameObject.Instantiate(prefabArr[0]);
            
            var clone = gameObject.GetComponent<ElecticComponent>();          
            if (clone != null)
            {
                // Must be set before Start, because Register reads Playground.
                clone.Playground = playground;
                if (addToPalette)
                {
                    playground.AddComponentToPalette(clone);                    
                }
                return clone;
            }
        }
        // Null when no prefab matches T or the instance lacks an ElecticComponent.
        return null;
    }
}
