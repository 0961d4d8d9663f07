/*
 * Builds KeyHelpHint entries from KeyHint XML nodes, skipping any node without both a Key and a
 * Description child.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Xml;

public class KeyHelpHint : BaseHelpHint
{
	public string Key { get; set; }
	public string Description { get; set; }

	public static List<KeyHelpHint> Parse(XmlNodeList keyHintsNodeList)
	{
		var result = new List<KeyHelpHint>();
		foreach (XmlNode keyHint in keyHintsNodeList)
		{
			// A relative path, so only direct Key children of this hint count.
			var nodeKey = keyHint.SelectSingleNode("Key");
			if (nodeKey != null)
			{
				string key = nodeKey.InnerText;

				var nodeValue = keyHint.SelectSingleNode("Description");
				if (nodeValue != null)
				{
					// InnerText joins all descendant text, so markup inside Description becomes
					// plain text.
					string value = nodeValue.InnerText;
					result.Add(new KeyHelpHint()
					{
						Key = key,
						Description = value
					});
				}
			}
		}

		return result;
	}
}
