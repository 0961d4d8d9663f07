/*
 * Demo subclass whose stage list is created empty on first request.
 */
using UnityEngine;
using System.Collections.Generic;

public class Demo_07_19 : Demo {

	public Demo_07_19_Controller controller;
	
	private List<Stage> stages;
	
	override protected List<Stage> GetStages()
	{
		if (stages == null)
		{
			stages = new List<Stage>();
		}
		return stages;
	}
}
