/*
 * Maps scene names to numbers from a list filled in on a prefab loaded from Resources.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

 public class ReadSceneNames : MonoBehaviour {
	
	
	[Serializable]
	public class NameAndNum
	{

        [SerializeField]
		public int Num;

        [SerializeField]
		public string Name;
	}

	public static ReadSceneNames Instance
	{
		get 
		{
			if (instance==null)
			{
				// Returns the component on the loaded prefab asset, not on an instantiated copy.
				instance = (prefab as GameObject).GetComponent <ReadSceneNames>();
			}
			return instance;
		}
	}

	static ReadSceneNames instance;
	static UnityEngine.Object prefab = Resources.Load("ReadSceneNames");

	Dictionary <string,int> scenes = new Dictionary<string, int>();

	public Dictionary<string,int> Scenes
	{
		get 
		{
			// The map is built once from debugInfo on first access. A repeated name makes
			// Dictionary.Add throw, and an empty debugInfo leaves the map empty.
			if (scenes.Count==0)
			{
				foreach (var item in debugInfo)
				{
					scenes.Add(item.Name, item.Num);
				}
			}

			return scenes;
		}
	}
	
	public List<NameAndNum> debugInfo = new List<NameAndNum>();

    
}
