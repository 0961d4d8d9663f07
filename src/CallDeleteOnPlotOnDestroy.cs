/*
 * Calls Plot.Delete when this component's object is destroyed.
 */
using UnityEngine;

public class CallDeleteOnPlotOnDestroy : MonoBehaviour {

	void OnDestroy()
	{
		Plot.Delete();
	}
}
