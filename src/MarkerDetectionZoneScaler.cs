/*
 * Fits the detection panel to the screen. Update compares the screen size with the last size seen.
 * On a change, the back sprite becomes a 4:3 rectangle one 3.2th of the screen width wide. That
 * size is passed to the back generator, which cuts its transparent window to match, and the border
 * and logo are resized from it.
 */
using UnityEngine;

/// <summary>
/// Адаптация зоны детекции под различные разрешения
/// </summary>
public class MarkerDetectionZoneScaler : MonoBehaviour
{
    private UISprite back;

    public MarkerDetectionBackGenerator BackGenerator;
    public UISprite Border;
    public UISprite logo;

    private int CurrentScreenWidth;
    private int CurrentScreenHeight;

    private int DEFAULT_WIDTH = 640;
    private int DEFAULT_HEIGHT = 480;

    private int DEFAULT_LOGO_WIDTH = 210;
    private int DEFAULT_LOGO_HEIGHT = 210;
   
	void Start ()
	{
        back = GetComponent<UISprite>();
	}

    void InitSize()
    {
        // On a 1920-wide screen, width is 600 and height is 600*480/640 = 450. scaleWidth divides
        // by back.width and then multiplies by it again, so apart from float rounding the width
        // stays 600.
        int width = (int)(Screen.width / 3.2f);

        float scaleWidth = (float)width/(float)back.width;

        width = (int)(back.width * scaleWidth);
        int height = (width * DEFAULT_HEIGHT)/ DEFAULT_WIDTH;

        back.width = width;
        back.height = height;
      
    }
	
	
	
	void Update ()
	{
        CheckScreenSize();
	}

    private void CheckScreenSize()
    {
        bool screenChange = false;


        // Both fields start at zero, so the first Update always counts as a change and sizes
        // everything once.
        if (CurrentScreenWidth != Screen.width)
        {
            screenChange = true;
            CurrentScreenWidth = Screen.width;
          
        }

        if (CurrentScreenHeight != Screen.height)
        {
            screenChange = true;
            CurrentScreenHeight = Screen.height;
           
        }

        if (screenChange)
        {
            OnChangeScreenSize();
        }
    }

    private void OnChangeScreenSize()
    {
        InitSize();
        if (BackGenerator != null)
        {
            BackGenerator.Width = back.width;
            BackGenerator.Height = back.height;
            BackGenerator.OnChangeScreenSize();
        }

        if (Border != null)
        {
            // The border is 4 pixels larger than back in each dimension.
            Border.width = back.width + 4;
            Border.height = back.height + 4;
        }

        if (logo != null)
        {
            // The logo is 210 pixels square at a 640-wide back and scales linearly: a 600-wide
            // back gives 210*600/640, truncated to 196.
            float newScale = (float)back.width / (float)DEFAULT_WIDTH;
            logo.width = (int)(DEFAULT_LOGO_WIDTH * newScale);
            logo.height = (int)(DEFAULT_LOGO_HEIGHT * newScale);

        }
    }
}
