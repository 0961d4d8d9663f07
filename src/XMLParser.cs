using UnityEngine;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

public class XMLParser  {

	public static void getLabWorkById(string id) {

	}
}
