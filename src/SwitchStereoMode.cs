/*
 * Draws a column of buttons at the right edge of the screen that set the stereo mode of the
 * sibling Stereo3D component; RequireComponent ensures Start finds one.
 */
using UnityEngine;
using Helpers;

[RequireComponent(typeof(Stereo3D))]
public class SwitchStereoMode : MonoBehaviour {

	Stereo3D s3d;

	// Use this for initialization
	void Start () {
		s3d = gameObject.GetComponent<Stereo3D>();
	}
	
	void OnGUI () {
		GUILayoutOption[] options = new GUILayoutOption[] {
			GUILayout.MaxWidth(200),
			GUILayout.Width(200)
		};

		GUILayout.BeginHorizontal();
		// Pushes the 200-pixel column flush against the right edge; the vertical group has the
		// same width.
		GUILayout.Space(Screen.width - 200);
		GUILayout.BeginVertical(options);
		GUILayout.Space(40);

		GUILayout.Label("3D-cтерео режим");

		if (GUILayout.Button("Выкл")) {
			s3d.stereoMode = Stereo3D.StereoMode.Off;        
        }

        if (GUILayout.Button("Горизонтальная стереопара")) {
			s3d.stereoMode = Stereo3D.StereoMode.HorizontalStereo;
        }

        if (GUILayout.Button("Вертикальная стереопара")) {
			s3d.stereoMode = Stereo3D.StereoMode.VerticalStereo;
        }

        if (GUILayout.Button("Шахматн.")) {
			s3d.stereoMode = Stereo3D.StereoMode.Chess;        
        }

		if (GUILayout.Button("Черезстр.")) {
			s3d.stereoMode = Stereo3D.StereoMode.Interlaced;        
        }

		// The End calls close the groups in reverse order of the Begin calls above.
		GUILayout.EndVertical();
		GUILayout.EndHorizontal();
    }
}
