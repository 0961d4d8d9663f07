using UnityEngine;

public class GUIXMLStorage : MonoBehaviour
{
    // Ссылка на xml-файл с информацией обо всех хэдэрушках
    public TextAsset itemListXML;

    private static GUIXMLStorage instance;
    public static GUIXMLStorage Instance
    {
        get
        {
            if (instance == null)
            {
                init();
            }
            return instance;
        }
    }

    // Use this for initialization
    void Start()
    {
        init();
    }

    // Update is called once per frame
    void Update()
    {

    }

    static void init()
    {
        instance = GameObject.Find("GUI").GetComponent<GUIXMLStorage>();
    }

}
