/*
 * Draws a list of coloured line segments with immediate-mode GL after rendering, in the space of a
 * helper GameObject's transform, and shows an on-screen hint and link. Start builds the styles,
 * the helper and one sample segment; Clear empties the list and resets the helper's rotation.
 */
using UnityEngine;
using System.Collections.Generic;

public class Graph : MonoBehaviour {
    
	struct Line {
		public Color color;
		public Vector3 startPoint;
		public Vector3 endPoint;
	}

	public Material material;
	private GameObject graphicPos;

	private Vector3 s;
	private GUIStyle labelStyle;
	private GUIStyle linkStyle;

	private List<Line> lines = new List<Line>();
	// Use this for initialization
	void Start () {	
		labelStyle = new GUIStyle();
		labelStyle.normal.textColor = Color.black;		
		
		linkStyle = new GUIStyle();
		linkStyle.normal.textColor = Color.blue;

		graphicPos = new GameObject("graphicPosGO");

		// Red segment from the origin to (1,1,1), in helper-object space.
		AddLine(lines, new Vector3(0, 0, 0), new Vector3(1, 1, 1), new Color(1.0f, 0.0f, 0.0f, 1.0f));
	}

	public void Clear() {
		graphicPos.transform.rotation = Quaternion.identity;
		lines.Clear();
	}
	
	// Update is called once per frame
	void Update () {
        
	}

	private void AddLine(List<Line> linesList, Vector3 start, Vector3 end, Color color) {
		Line line;
		line.color = color;
		line.startPoint = start;
		line.endPoint = end;
		linesList.Add (line);
	}	
	
	// GL drawing happens after all rendering has finished
	void OnPostRender () {
		// Setup world space drawing
		material.SetPass (0);
		// OnPostRender runs only on a camera's GameObject, after that camera renders. Pushing
		// first lets the helper's matrix apply to these lines only, and PopMatrix restores the
		// previous matrix.
		GL.PushMatrix ();
        GL.MultMatrix(graphicPos.transform.localToWorldMatrix);
	
		GL.Begin (GL.LINES);
		// Inside GL.LINES every two vertices form one segment, so each Line adds exactly two.
		for (int i = 0; i < lines.Count; ++i ) {
			GL.Color( lines[i].color );

			GL.Vertex3( lines[i].startPoint.x, lines[i].startPoint.y, lines[i].startPoint.z );
			GL.Vertex3( lines[i].endPoint.x, lines[i].endPoint.y, lines[i].endPoint.z );

		}
		
		GL.End();
		GL.PopMatrix ();
	}
	
	void OnGUI () {
		GUI.Label (new Rect (10, 10, 300, 24), "GL. Cursor keys to rotate (with Shift for slow)", labelStyle);
		GUI.Label (new Rect (10, Screen.height - 20, 250, 24), ".Inspired by a demo from ", labelStyle);
		if (GUI.Button (new Rect (150, Screen.height - 20, 300, 24), "demoauthor", linkStyle))
			Application.OpenURL("http://demoauthor.example/lab/javascript/harmony/");
	}
}
