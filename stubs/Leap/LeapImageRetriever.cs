// Stand-in for the Leap Motion Unity asset's LeapImageRetriever script (global namespace), which
// shows the device's camera images: there are no images here, it holds the settings it is given.
using UnityEngine;

public class LeapImageRetriever : MonoBehaviour
{
    public Color imageColor = Color.white;
    public bool blackIsTransparent = true;
    public bool undistortImage = true;
}
