/*
 * Loads localized strings for one locale from a Resources XML asset into a dictionary keyed by Id
 * and serves them by Id as a singleton. Init and Reload both parse and replace the whole
 * dictionary, so calling Reload after changing LOCALE or LAB_FOLDER_NAME switches the text set.
 * SaveToXml writes a list of strings back to a file as Id and Value elements.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;


public class StringInitializator : MonoSingleton<StringInitializator> {

    private string STRINGS = "STRINGS";

	private TextAsset currentXML;

	public string LAB_FOLDER_NAME = "Localization";

	public string LOCALE = "RUSSIAN";
	
	Dictionary<string, LabInitializatorData.String> strings = new Dictionary<string, LabInitializatorData.String>();
	
	private TextAsset LoadAsset(string assetName) {
		// With the defaults this loads XML/Localization/RUSSIAN/STRINGS; GetCurrentPath builds the
		// same folder prefix.
		return Resources.Load ("XML/" + LAB_FOLDER_NAME + "/" + LOCALE + "/" + assetName) as TextAsset;
	}
	
	private void ParseStrings() {
		TextAsset asset = LoadAsset (STRINGS);
		currentXML = asset;
		// This local list shadows the field, which is why the dictionary is reached through
		// this.strings.
		List<LabInitializatorData.String> strings = XmlParser.ReadFromText<LabInitializatorData.String> (asset.text);
		this.strings = new Dictionary<string, LabInitializatorData.String> ();
		foreach (LabInitializatorData.String st in strings) {
			// Dictionary.Add throws on a repeated Id, so Ids in the asset must be unique.
			this.strings.Add (st.Id, st);
		}
	}
	
	public void SaveToXml(List<LabInitializatorData.String> _strings, string path) {
		XmlDocument xmlDocument = new XmlDocument();
		
		XmlNode mainNode = xmlDocument.CreateElement("Strings");
		foreach (LabInitializatorData.String s in _strings) {
			XmlNode stringElement = xmlDocument.CreateElement("String");
			
			XmlNode idElement = xmlDocument.CreateElement("Id");
			idElement.InnerText = s.Id;
			
			XmlNode valueElement = xmlDocument.CreateElement("Value");
			valueElement.InnerText = s.Value;
			
			stringElement.AppendChild(idElement);
			stringElement.AppendChild(valueElement);
			
			mainNode.AppendChild(stringElement);
		}
		
		xmlDocument.AppendChild(mainNode);
		xmlDocument.Save(path);
	}

	public TextAsset GetCurrentXML() {
		return currentXML;
	}

	public string GetCurrentPath() {
		return "XML/" + LAB_FOLDER_NAME + "/" + LOCALE + "/";
	}
	
	public LabInitializatorData.String GetStringById(string id) {
		LabInitializatorData.String str;
		// A missing Id leaves str null, and the caller receives null after the warning is logged.
		strings.TryGetValue(id, out str);
		if (str == null)
			Debug.LogWarning ("String with ID = " + id + " no found");
		return str;
	}

	public string[] GetStringsKeys() {
		return strings.Keys.ToArray();
	}
	
	protected override void Init () {
        ParseStrings();
        
	}

    public void Reload()
    {
        ParseStrings();
    }
}
