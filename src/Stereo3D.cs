/*
 * Stereo 3D options for the camera this component sits on: the output mode, anaglyph style, eye
 * order and side-by-side squeeze. It also keeps interlace and checkerboard grid sizes, plus
 * interaxial, zeroParallax and fieldOfView values.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class Stereo3D : MonoBehaviour
{
  // Render Textures for the left and right cameras (to be displayed on monitors)
  RenderTexture leftCamRT = null;
  RenderTexture rightCamRT = null;

  // Cameras to press to the texture
  private Camera leftCam, rightCam;

  // Main Stereo Material
  private Material stereoMaterial;

  // Nguicamera
  private Camera NGUICamera, NGUILeft, NGUIRight;

  public enum AnaglyphType
  {
    Monochrome, HalfColor, FullColor, Optimized, Purple
  }

  public enum StereoMode
  {
    Off, Anaglyph, VerticalStereo, HorizontalStereo, Interlaced, Chess
  }

  public enum Cams3D
  {
    LeftRight, LeftOnly, RightOnly, RightLeft
  }

  public enum ModeSideBySide
  {
    Squeezed, Unsqueezed
  }

  public AnaglyphType anaglyphType = AnaglyphType.HalfColor;
  public StereoMode stereoMode = StereoMode.Off;
  public ModeSideBySide sideBySideOptions = ModeSideBySide.Squeezed;
  /// <summary>
  /// Left unset, this is LeftRight, the enum's first member.
  /// </summary>
  public Cams3D cameraSelect;

  public int interlaceRows = 1080;
  public int checkerboardColumns = 1920;
  public int checkerboardRows = 1080;

  public float interaxial = 0.25F;
  public float zeroParallax = 6;
  public float fieldOfView = 60;
  public bool SaveCustomProjectionMatrix = true;

  public void Reset()
  {
  }
} // Stereo3D
