/*
 * Reads sections and works from the XML text in menuXml and returns them filtered for the menu.
 * Both dictionaries are built on first request and cached. Sections are parsed first, and
 * ParseWorks then appends each kept work's id to its section's workIds, which the section filter
 * in GetWorkInfo relies on.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Linq;
using Newtonsoft.Json;

public class MainMenuParser : MonoBehaviour {
	public TextAsset menuXml;
	[System.Serializable]
	public class Conditions {
		public enum WorkType {
			ALL,LAB,DEM
		};
		public WorkType workType;
		public int sections_id;
		public int work_level;
		public string find_template;
	}
	/// <summary>
	/// These are shared static instances, so changing a field changes it for every caller.
	/// </summary>
	public static Conditions ALL = new Conditions();
	public static Conditions FIRST_SECTIONS = new Conditions { sections_id = 1 };
	//глобальные разделы
	public struct Section {
		public int id; //идентификатор
		public string name; //название
		public List<int> workIds; //список идентификаторов работ
	}
	public struct Work {
		public int id; //идентификатор
		public int section_id; //раздел
		public string kind; //dem | lab
		public int level; //сложность 1|2|3|4
		public string scene; //название сцены из которой она стартует
		public string description; //описание
		public bool available; //доступность
	}
	/// <summary>
	/// The sections dictionary stores struct copies, but their workIds lists are shared references,
	/// so ParseWorks fills them in place.
	/// </summary>
	Dictionary<int, MainMenuParser.Work> works;
	Dictionary<int, Section> sections;
	public MainMenuParser.Work[] GetWorkInfo(Conditions cond) {
		if (works == null)
			works = ParseWorks();
		var worksPrevFilter = works.Values.ToArray<Work>().AsEnumerable();
		Section section;
		// An id with no matching section skips the section filter instead of returning nothing.
		if (sections.TryGetValue(cond.sections_id, out section)) {
			worksPrevFilter = worksPrevFilter.Where(x => section.workIds.Contains( x.id ));
		}
		if ( cond.workType != Conditions.WorkType.ALL ) {
			// Any non-ALL type other than DEM means LAB, and kind is compared case-sensitively.
			var kind = cond.workType == Conditions.WorkType.DEM ? "dem" : "lab";
			worksPrevFilter = worksPrevFilter.Where(x => x.kind == kind);
		}
		if (cond.work_level != 0 ) {
			worksPrevFilter = worksPrevFilter.Where(x => x.level == cond.work_level);
		}
		if (!string.IsNullOrEmpty(cond.find_template)) {
			// Both sides are lowercased, so the template "OPT" matches a description containing
			// "optics".
			worksPrevFilter = worksPrevFilter.Where(x => x.description.ToLower().Contains(cond.find_template.ToLower()));
		}
		// The Where clauses are deferred and all run here in one pass.
		return worksPrevFilter.ToArray<Work>();
	}
	public Section[] GetSectionInfo() {
		if (sections == null)
			sections = ParseSections();
		return sections.Values.ToArray<Section>();
	}
	Dictionary<int, MainMenuParser.Section> ParseSections() {
		XmlDocument document = new XmlDocument();
		document.LoadXml(menuXml.text);
		var sectionNodes = document.SelectNodes("MainMenu/Section");
		var dict = new Dictionary<int, Section>();
		foreach(XmlNode node in sectionNodes) {
			var section = ParseSectionNode(node);
			// Add throws on a duplicate id, and a missing attribute throws when it is read.
			dict.Add(section.id, section);
		}
		return dict;
	}
	MainMenuParser.Section ParseSectionNode(XmlNode item) {
		var id = item.Attributes["id"].Value;
		var name = item.Attributes["name"].Value;
		return new Section { id = int.Parse(id), name = name, workIds = new List<int>() };
	}
	Dictionary<int, Work> ParseWorks() {
		XmlDocument document = new XmlDocument();
		document.LoadXml(menuXml.text);
		var workNodes = document.SelectNodes("MainMenu/Work");
		var dict = new Dictionary<int, Work>();
		if (sections == null)
			sections = ParseSections();
		foreach (XmlNode item in workNodes) {
			var work = ParseWorkNode(item);
			// When unbuilt scenes are hidden, a work whose scene is not listed is skipped;
			// otherwise it is kept but marked unavailable.
			if( GUIManager.Instance.UseReadScenesPrefab ) {
				if( GUIManager.Instance.ShowScenesAreNotInBuild == false ) {
					if( ! ReadSceneNames.Instance.Scenes.ContainsKey( work.scene ) ) {
						continue;
					}
				}
				else if( !ReadSceneNames.Instance.Scenes.ContainsKey( work.scene ) ) {
					work.available = false;
				}
			}
			dict.Add(work.id, work);
			Section s;
			// A work whose section_id names no section is still returned but sits in no section
			// list.
			if ( sections.TryGetValue(work.section_id, out s) ) {
				s.workIds.Add(work.id);
			}
		}
		return dict;
	}
	/// <summary>
	/// get work from xml node
	/// </summary>
	/// <param name="item"></param>
	/// <returns></returns>
	public static MainMenuParser.Work ParseWorkNode(XmlNode item) {
		Work work = new Work();

		var available = item.Attributes["available"].Value;
		var id = item.Attributes["id"].Value;
		var section_id = item.Attributes["section_id"].Value;
		var description = item.Attributes["description"].Value;
		var kind = item.Attributes["kind"].Value;
		var level = item.Attributes["level"].Value;
		var scene = item.Attributes["scene"].Value;

		// bool.Parse accepts true or false in any letter case and throws on anything else.
		work.available = bool.Parse(available);
		work.id = int.Parse(id);
		work.section_id = int.Parse(section_id);
		work.description = description;
		work.kind = kind;
		work.level = int.Parse(level);
		work.scene = scene;

		return work;
	}
}
