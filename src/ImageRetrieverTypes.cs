/*
 * Keys 1, 2 and 3 switch the sibling LeapImageRetriever between white distorted, white
 * undistorted, and black undistorted with black transparent.
 */
using UnityEngine;

public class ImageRetrieverTypes : MonoBehaviour {	
	void Update () {
		// A missing component throws only when a mode key is pressed.
		LeapImageRetriever imageRetriever = GetComponent<LeapImageRetriever>();
		
		if (Input.GetKeyDown("1")){
			imageRetriever.imageColor = Color.white;
			imageRetriever.blackIsTransparent = false;
			imageRetriever.undistortImage = false;
		}
		
		if (Input.GetKeyDown("2")){
			imageRetriever.imageColor = Color.white;
			imageRetriever.blackIsTransparent = false;
			imageRetriever.undistortImage = true;
		}
		
		if (Input.GetKeyDown("3")){
			imageRetriever.imageColor = Color.black;
			imageRetriever.blackIsTransparent = true;
			imageRetriever.undistortImage = true;
		}
	}
}
