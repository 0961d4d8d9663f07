/*
 * Stores display options and, on apply, writes them to QualitySettings and Screen: the quality
 * level index, an antialiasing count taken from the Smooth number, vsync on or off, and the
 * resolution with its full-screen flag and refresh rate. Resolution choices are limited to the
 * device's supported list.
 */
using UnityEngine;
using System.Linq;

[System.Serializable]
public class GraphicSettings : BaseSettings <GraphicSettings>
{
    public enum GraphicsQuality
    {
        High = 2,
        Middle = 1,
        Low = 0,
    }

    public enum Smooth
    {
        /// <summary>
        /// These numbers go straight into QualitySettings.antiAliasing, so X4 sets 4 and Off sets
        /// 0.
        /// </summary>
        Off = 0,
        X2 = 2,
        X4 = 4,
        X8 = 8,        
    }

    public EnumValue<GraphicsQuality> GraphicsQualityLevel = new EnumValue<GraphicsQuality>(typeof(GraphicsQuality), GraphicsQuality.High);

    public EnumValue<Smooth> SmoothType = new EnumValue<Smooth>(typeof(Smooth), Smooth.X2);

    static Resolution[] supportResolutions;
    public static Resolution[] SupportResolutions
    {
        get
        {
            // Screen.resolutions is read once on first use and then served from the cache.
            if (supportResolutions == null)
            {
                supportResolutions = Screen.resolutions;
            }

            return supportResolutions;
        }
    }
    /// <summary>
    /// Only resolutions in the cached list are accepted, and the default is its first entry.
    /// </summary>
    public SetOfValues<Resolution> CurrentResolution = new SetOfValues<Resolution>(GraphicSettings.SupportResolutions.ToList(), GraphicSettings.SupportResolutions[0]);

    public CheckableValue<bool> FullScreen = new CheckableValue<bool>(true);

    public CheckableValue<bool> VerticalSync = new CheckableValue<bool>(true);

    public MinMaxValue<float> GammaValue = new MinMaxValue<float>(0.1f, 5f, 1f);
    float gammaValue;

   
    
    private GraphicSettings()
        : base()
    {
        fileName = "GraphicSettings";
    }

    protected override ApplyType apply()
    {
        Debug.Log ("APPPPLYSETTINGS");
        QualitySettings.SetQualityLevel((int)GraphicsQualityLevel.Value, true);
        QualitySettings.antiAliasing = (int)SmoothType.Value;

        QualitySettings.vSyncCount = (VerticalSync.Value) ? 1 : 0;

        Screen.SetResolution(CurrentResolution.Value.width, CurrentResolution.Value.height, FullScreen.Value, CurrentResolution.Value.refreshRate);

        return ApplyType.Nothing;
    }
}
