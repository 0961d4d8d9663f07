/*
 * Keeps up to three timed results per measurable object. Init pairs each object listed by the
 * ObjectSwitcher with its controller and an empty result list at the same index, and every command
 * then acts on the switcher's current index. StartMeasure begins a timed run, CreateMeasure
 * records elapsed time until three results exist, and TimeIsUp stops the run and tops the list up
 * to three.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using HutongGames.PlayMaker;

[RequireComponent(typeof(ObjectSwitcher))]
public class L0703_Main : MonoSingleton<L0703_Main>
{
	public GameObject ApplyMarker;
	
	private ObjectSwitcher switcher;
	
	public class Measure
	{
		public string Name;
		
		public float Time;
		
		public float Speed;
	}
	
	private float time;
	
	/// <summary>
	/// Start time mesurement - for knowing time;
	/// </summary>
	private float startTime;
	
	private readonly List<L0703_ObjController> objectsOfMeasure = new List<L0703_ObjController>();
	
	/// <summary>
	/// Indexed in step with objectsOfMeasure and the switcher's object list.
	/// </summary>
	private readonly List<List<Measure>> measurements = new List<List<Measure>>();
	
	/// <summary>
	/// Indices of objects that have had a result recorded or timed out; each index is added only
	/// once.
	/// </summary>
	private List<int> queueToTable = new List<int>();
	
	protected override void Init()
	{
		switcher = gameObject.GetComponent<ObjectSwitcher>();

		foreach(GameObject obj in switcher.ListOfGameObjects)
		{
			objectsOfMeasure.Add(obj.GetComponent<L0703_ObjController>());
			measurements.Add(new List<Measure>());
		}
	}
	
	public void StartMeasure()
	{
		objectsOfMeasure[switcher.CurrentActive].Activate(true);
		measurements[switcher.CurrentActive].Clear();
		// CreateMeasure measures its results from this moment.
		startTime = Time.time;
		UpdateTable();
	}
	
	public void StopMeasure()
	{
		objectsOfMeasure[switcher.CurrentActive].Activate(false);
	}
	
	public void ClearCurrentMeasure()
	{
		objectsOfMeasure[switcher.CurrentActive].Completed = false;
		measurements[switcher.CurrentActive].Clear();
		UpdateTable();
	}
	
	public void CreateMeasure()
	{
		if(!queueToTable.Contains(switcher.CurrentActive))	queueToTable.Add(switcher.CurrentActive);
		
		// Example: a run started at time 12 and recorded at 15.5 stores 3.5; once the third result
		// is added the object is stopped and marked Completed.
		if(measurements[switcher.CurrentActive].Count < 3)
		{
			AddResults(Time.time - startTime);
		}
		
		if(measurements[switcher.CurrentActive].Count == 3)
		{
			objectsOfMeasure[switcher.CurrentActive].Activate(false);
			objectsOfMeasure[switcher.CurrentActive].Completed = true;
		}
	}
	
	/// <summary>
	/// Writes the results into the lab's loaded table: the bodies in the order of queueToTable fill
	/// three rows each below the header, a row per result, with the right values of the body's name,
	/// the path (speed × time) and the time; the speed is the row's formula. Rows left without a
	/// result get the empty right values the table XML starts with: no name, 0 and 0.
	/// </summary>
	void UpdateTable()
	{
		Table table = TableNotificator.Table;
		if(table == null) return;
		
		for(int i = 0; i < queueToTable.Count; i++)
		{
			List<Measure> results = measurements[queueToTable[i]];
			for(int j = 0; j < 3; j++)
			{
				int row = 1 + i * 3 + j;
				bool measured = j < results.Count;
				SetRightValue(table, row, 0, measured ? results[j].Name : string.Empty);
				SetRightValue(table, row, 1, measured ? (results[j].Speed * results[j].Time).ToString(CultureInfo.InvariantCulture) : "0");
				SetRightValue(table, row, 2, measured ? results[j].Time.ToString(CultureInfo.InvariantCulture) : "0");
			}
		}
		// The pupil's values are checked again against the new right values.
		table.changeValuesEvent();
	}
	
	static void SetRightValue(Table table, int row, int column, string value)
	{
		TableComponentParent cell;
		if(table.GetCellByCoord(new int[]{ row, column }, out cell))
		{
			((TableComponentParent.Checkable)cell).SetRightValue(value);
		}
	}
	
	public void TimeIsUp()
	{
		StopMeasure();
		if(!queueToTable.Contains(switcher.CurrentActive))	queueToTable.Add(switcher.CurrentActive);
		
		// Tops the list up to three results: an empty list gets 10, 20 and 50; one or two recorded
		// results are joined by random times between 5 and 50. Each check sees the count left by
		// the one before, so an empty list gets exactly three.
		if(measurements[switcher.CurrentActive].Count == 0)
		{
			AddResults(10);
			AddResults(20);
			AddResults(50);
		}
		
		if(measurements[switcher.CurrentActive].Count == 1)
		{
			AddResults(Random.Range(5f,50f));
			AddResults(Random.Range(5f,50f));
		}
		
		if(measurements[switcher.CurrentActive].Count == 2)
		{
			AddResults(Random.Range(5f,50f));
		}
		
		objectsOfMeasure[switcher.CurrentActive].Completed = true;
		Debug.Log("TimeIsUp");
		UpdateTable();
	}
	
	public void AddResults(float resultTime)
	{
		// Each result stores the object's name and its speed at the moment of recording.
		measurements[switcher.CurrentActive].Add(new Measure(){ Name = objectsOfMeasure[switcher.CurrentActive].gameObject.name,
			Time = resultTime,
			Speed = objectsOfMeasure[switcher.CurrentActive].speed});
		UpdateTable();
	}
}
