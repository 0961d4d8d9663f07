/*
 * Debug overlay: on each GUI pass it draws four fixed buttons at x 50, 50 pixels apart, and each
 * click flips the Visible flag of the matching component button held by GUIManager.
 */
using UnityEngine;

public class Test : MonoBehaviour
{
	void Start()
	{}

	void Update()
	{}

	void OnGUI()
	{
		// GUI.Button returns true only in the pass where the click lands, so one press toggles the
		// button once.
		if (GUI.Button (new Rect (50, 30, 70, 35), "Help")) {
			GUIManager.Instance.HelpButtonObject.Visible = !GUIManager.Instance.HelpButtonObject.Visible;
		}

		if (GUI.Button (new Rect (50, 80, 70, 35), "Table")) {
			GUIManager.Instance.TableButtonObject.Visible = !GUIManager.Instance.TableButtonObject.Visible;
		}

		if (GUI.Button (new Rect (50, 130, 70, 35), "Handbook")) {
			GUIManager.Instance.HandbookButtonObject.Visible = !GUIManager.Instance.HandbookButtonObject.Visible;
		}

		if (GUI.Button (new Rect (50, 180, 70, 35), "Graph")) {
			GUIManager.Instance.GraphButtonObject.Visible = !GUIManager.Instance.GraphButtonObject.Visible;
		}
	}
}
