/*
 * When Start runs, copies the inspector's cursor size and material into static properties so other
 * code can read them without a reference, and hides the system cursor.
 */
using UnityEngine;


public class CursorSettings : MonoBehaviour {

	public Material CursorMaterial;

    public static float CursorW { get; private set; }
    public static float CursorH { get; private set; }

    public float CursorHeight = 0.05f;
    public float CursorWidth = 0.05f;

    public static Material CursorM { get; private set; }

	static Vector3 mousePos;
	
	static Material mat = null;

	
	void Start() {
        CursorH = CursorHeight;
        CursorW = CursorWidth;
        CursorM = CursorMaterial;
		Screen.showCursor = false;
	}
}
