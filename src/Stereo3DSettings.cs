/*
 * Stores stereo rendering options and forwards each accepted change to a Stereo3D component found
 * when the singleton is constructed; if none is found, the values are only stored. Initial values
 * are not forwarded, because construction fires no callbacks.
 */
using UnityEngine;


[System.Serializable]
public class Stereo3DSettings : BaseSettings<Stereo3DSettings>
{
   
    static Stereo3D s3d;


    public EnumValue <Stereo3D.StereoMode> StereoMode = new EnumValue<Stereo3D.StereoMode>(typeof(Stereo3D.StereoMode), Stereo3D.StereoMode.Off, 
        mode => { if (s3d != null) { s3d.stereoMode = mode; } });

    public EnumValue<Stereo3D.AnaglyphType> AnaglyphType = new EnumValue<Stereo3D.AnaglyphType>(typeof(Stereo3D.AnaglyphType), Stereo3D.AnaglyphType.FullColor,
        mode => { if (s3d != null) { s3d.anaglyphType = mode; } });

    public MinMaxValue<float> Interaxial = new MinMaxValue<float>(0.01f, 1f, 0.25f, 
        f => { if (s3d != null)  { s3d.interaxial = f; } });

    /// <summary>
    /// Stored as a fraction from 0.7 to 1 and sent as tan(f·π/2): the default 0.89 gives about
    /// 5.73, and 0.7 gives about 1.96.
    /// </summary>
    public MinMaxValue<float> ZeroParallax = new MinMaxValue<float>(0.7f, 1f, 0.89f, 
        f => { if (s3d != null)  { s3d.zeroParallax = Mathf.Tan(f * Mathf.PI / 2f); } });



    private Stereo3DSettings() : base()
    {
        // The component is looked up once, so a Stereo3D created later is not reached by these
        // callbacks.
        s3d = UnityEngine.Object.FindObjectOfType(typeof(Stereo3D)) as Stereo3D;
        fileName = "Stereo3DSettings";
    }

    protected override ApplyType apply()
    {
        return ApplyType.Nothing;
    }

    void set3d()
    {
        s3d.anaglyphType = AnaglyphType.Value;
        s3d.stereoMode = StereoMode.Value;
        s3d.interaxial = Interaxial.Value;
        s3d.zeroParallax = ZeroParallax.Value;
        s3d.checkerboardRows = Screen.currentResolution.height;
        s3d.checkerboardColumns = Screen.currentResolution.width;
        s3d.Reset();
    }

}
