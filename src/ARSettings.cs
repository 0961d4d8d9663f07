/*
 * Holds the AR marker options as a persisted settings singleton. Changing MarkerSizeScale within
 * its range pushes the new value straight into ARManager.DepthScale, while marker type and
 * recognition quality only store their value.
 */
using UnityEngine;

[System.Serializable]
public class ARSettings : BaseSettings <ARSettings> 
{
    public enum MarkersType
    {
        Fiducial,
        Natural,
    }

    public enum MarkerRecognizeQuality
    {
        Low,
        Middle,
        High,
    }

    //=====================================

    
    public MinMaxValue<float> MarkerSizeScale = new MinMaxValue<float>(0.0001f, 5f, 1f, (f) => { ARManager.DepthScale = f; });

    public EnumValue<MarkersType> TypeOfMakers = new EnumValue<MarkersType>(typeof(MarkersType), MarkersType.Fiducial, (f) => { });

    public EnumValue<MarkerRecognizeQuality> RecognizeQuality = new EnumValue<MarkerRecognizeQuality>(typeof(MarkerRecognizeQuality), MarkerRecognizeQuality.High, (f) => { });

    




    private ARSettings()
    {
        fileName = "ARSettings";
    }

    
}
