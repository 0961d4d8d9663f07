/*
 * Builds a screen-sized texture and puts it on UiTexture. The texture is opaque MainBackColor
 * everywhere except a transparent rectangle centred on the screen. OnChangeScreenSize works out
 * the rectangle's bounds from Width and Height around the screen centre, then regenerates the
 * texture. Ticking gen in the inspector regenerates it once on the next Update, in the editor as
 * well.
 */
using UnityEngine;

/// <summary>
/// Адаптер для детекции попадений кроко на паттерн
/// </summary>
[ExecuteInEditMode]
public class MarkerDetectionBackGenerator : MonoBehaviour 
{
   public UITexture UiTexture; 
    public bool gen;
    public int minX;
    public int maxX;
    public int minY;
    public int maxY;
    public int centerX;
    public int centerY;

	// Use this for initialization
	void Start () 
    {

	}
	
	
	/// <summary>
	/// gen is a one-shot trigger: it is cleared right after the texture is built, so ticking it
	/// regenerates exactly once.
	/// </summary>
	void Update () 
    {

        if (gen)
        {
            GenerateTexture();
            gen = false;
        }

	}

    private void GenerateTexture()
    {
        // One ARGB32 pixel per screen pixel, with no mipmaps; the alpha channel is what lets the
        // window be clear. Each call allocates a new texture.
        Texture2D tex = new Texture2D(Screen.width, Screen.height,TextureFormat.ARGB32,false);

        for (int i = 0; i < Screen.width; i++)
        {
            for (int j = 0; j < Screen.height; j++)
            {
                if (IsInZone(i, j))
                {
                    // Only pixels strictly inside the bounds become transparent; the rows and
                    // columns at min and max keep the back color.
                    tex.SetPixel(i, j, Color.clear);
                }
                else
                {
                    tex.SetPixel(i, j, MainBackColor);

                }
               
            }
        }
       
        // Apply uploads the SetPixel changes; until it runs, the texture shows none of them.
        tex.Apply();
        UiTexture.mainTexture = tex;
        UiTexture.MakePixelPerfect();

    }


    private bool IsInZone(int x, int y)
    {
        // Strict bounds: with minX 270 and maxX 370, the clear columns are 271 to 369.
        return (x > minX && x< maxX && y >minY && y< maxY);
    }

    public Color MainBackColor = Color.black;
    public int Width =100;
    public int Height =100;

    public void OnChangeScreenSize()
    {

        centerX = Screen.width /2;
        centerY = Screen.height/2;
        // Integer halving: on a 640x480 screen with Width 100, centerX is 320, minX 270 and maxX
        // 370. A Width of 101 gives the same bounds, since 101/2 is 50.
        minX = centerX - Width/2;
        maxX = centerX + Width / 2;

        minY = centerY- Height / 2;
        maxY = centerY + Height / 2;
        GenerateTexture();
    }
}
