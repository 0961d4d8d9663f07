/*
 * Holds the video options: a webcam picked from the devices Unity reports and a resolution picked
 * from a fixed 16:9 list. apply hands both to EVAugmentReality.ResetCam. The static lists are set
 * up before any instance exists, so the field initializers can use their first entries as
 * defaults.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class VideoSettings : BaseSettings<VideoSettings> {

#region Fields
  public CheckableValue<bool> UseSecondCam = new CheckableValue<bool>(false);
  private bool useSecondCam;
  private string secondCam;
  /// <summary>
  /// Defaults to the first reported camera, or to an empty default WebCamDevice when no camera is
  /// attached.
  /// </summary>
  public SetOfValues<WebCamDevice> MainCam = new SetOfValues<WebCamDevice>(CamsList, CamsList.Count > 0 ? CamsList[0] : default(WebCamDevice));
  public SetOfValues<Resolution> VideoResolution = new SetOfValues<Resolution>(ResolutionsList, ResolutionsList[0]);

  #endregion Fields
  private VideoSettings()
  {
    fileName = "VideoSettings";
  }

  public string SecondCam
  {
    get
    {
      return secondCam;
    }

    set
    {
      secondCam = value;
    }
  }

  protected override ApplyType apply()
  {
    // Passes the device name plus width, height and refresh rate. With the defaults that is the
    // first camera at 640x360 and 120.
    MonoSingleton<EVAugmentReality>.instance.ResetCam(MainCam.Value.name, VideoResolution.Value.width, VideoResolution.Value.height, VideoResolution.Value.refreshRate);
    return ApplyType.Nothing;
  }

  #region 
  private static List<WebCamDevice> camList;
  private static List<Resolution> resolutionsList = new List<Resolution>() {
    new Resolution() {
      width = 640,
      height = 360,
      refreshRate = 120
    },
    new Resolution() {
      width = 864,
      height = 486,
      refreshRate = 120
    },
    new Resolution() {
      width = 960,
      height = 540,
      refreshRate = 120
    },
    new Resolution() {
      width = 1280,
      height = 720,
      refreshRate = 120
    },
    new Resolution() {
      width = 1366,
      height = 768,
      refreshRate = 120
    },
    new Resolution() {
      width = 1600,
      height = 900,
      refreshRate = 120
    },
    new Resolution() {
      width = 1920,
      height = 1080,
      refreshRate = 120
    },
  };
  public static List<WebCamDevice> CamsList
  {
    get
    {
      // Filled once, on first access, so cameras attached after that first read never appear in
      // the list.
      if (camList == null)
      {
        camList = WebCamTexture.devices.ToList();
      }
      return camList;
    }
  }

  public static List<Resolution> ResolutionsList
  {
    get
    {
      return resolutionsList;
    }

  }
  #endregion

}
