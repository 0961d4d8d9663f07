/*
 * Empty Demo subclass with only a parameterless constructor.
 */
using UnityEngine;

public class Demo_08_07_Controller: Demo 
{
	
	public Demo_08_07_Controller()
	{
	}
}
