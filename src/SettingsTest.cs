/*
 * On start, creates each of the six settings singletons and writes its current values to its JSON
 * file.
 */
using UnityEngine;

public class SettingsTest : MonoBehaviour 
{
    void Start()
    {

        ARSettings.Instance.Save();

        AudioSettings.Instance.Save();

        GraphicSettings.Instance.Save();

        InterfaceSettings.Instance.Save();

        VideoSettings.Instance.Save();

        Stereo3DSettings.Instance.Save();
    }

    void Update()
    {

    }

}
