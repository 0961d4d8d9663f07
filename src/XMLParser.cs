using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

public class XmlParser  {

	public static void getLabWorkById(string id) {

	}

	// The items of an XML list: each child of the root element (named as T) becomes one T.
	public static List<T> ReadFromText<T>(string text) {
		XmlDocument document = new XmlDocument();
		document.LoadXml(text);
		XmlSerializer serializer = new XmlSerializer(typeof(List<T>), new XmlRootAttribute(document.DocumentElement.Name));
		return (List<T>)serializer.Deserialize(new XmlNodeReader(document.DocumentElement));
	}
}
