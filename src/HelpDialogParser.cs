/*
 * Reads the CommonHintsXML text asset into a list of help hints. The list is parsed lazily on the
 * first Helps read and then cached, and Parse can also be called directly with any XML string.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class HelpDialogParser : MonoBehaviour
{
	public TextAsset CommonHintsXML;
	private List<BaseHelpHint> allHelps;

	public List<BaseHelpHint> Helps
	{
		get
		{
			if (allHelps == null)
			{
				ParseAllHelps();
			}

			return allHelps;
		}
	}


	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}


	private void ParseAllHelps()
	{
		allHelps = Parse(CommonHintsXML.text);
	}


	public List<BaseHelpHint> Parse(string xml)
	{
		List<BaseHelpHint> helps = new List<BaseHelpHint>();

		XmlDocument xmlDocument = new XmlDocument();
		// With no resolver, external DTDs and entities are not fetched while loading.
		xmlDocument.XmlResolver = null;
		// Malformed XML throws XmlException here, and through Helps as well.
		xmlDocument.LoadXml(xml);

		XmlNode root = xmlDocument.DocumentElement;

		// The leading // matches Hints/KeyHint paths at any depth in the document, not only under
		// the root.
		XmlNodeList keyHintsNodeList = root.SelectNodes("//Hints/KeyHint");
		List<KeyHelpHint> hints = KeyHelpHint.Parse(keyHintsNodeList);
		helps.AddRange(hints.ToArray());

		return helps;
	}
}
