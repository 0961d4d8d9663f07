/*
 * Drives this object's animation through four stages set from outside, and each setter resets the
 * click counter. NONE and FIRST hide the cone arrows and magnet lines and play idle or default.
 * SECOND shows them and loops Take 001, and THIRD makes Take 001 non-looping. Only in THIRD, and
 * only once nothing is playing, do mouse releases on the object play the rotation clips in turn.
 */
using UnityEngine;

public class ElecticMotorBuilding : MonoBehaviour {

    public enum Stage {NONE, FIRST, SECOND, THIRD};       //Не совсем отображение текущей анимации (первая и вторая анмиации отображают постоение машины и новый полюс рамки)
    private Stage currentStage;

    public GameObject arrowsStorage;
    public GameObject magnetLines;

    private int clickCount;                     //Количество нажатий на ротор

    public Stage CurrentStage
    {
        get { return currentStage; }
    }
    
    void Start () {
        SetNoneStage();
	}
	
	void Update () {

	}

    public void SetNoneStage()
    {
        SetVisibleAllArrows(false);
        SetVisibleMagnetLine(false);

        animation.Play("idle");

        currentStage = Stage.NONE;

        clickCount = 0;
    }
    public void SetFirstStage()
    {
        SetVisibleAllArrows(false);
        SetVisibleMagnetLine(false);

        animation.Play("default");
        animation.playAutomatically = true;

        currentStage = Stage.FIRST;

        clickCount = 0;
    }
    public void SetSecondStage()
    {
        SetVisibleAllArrows(true);
        SetVisibleMagnetLine(true);
        
        animation["Take 001"].wrapMode = WrapMode.Loop;
        animation.Play("Take 001");
        animation.playAutomatically = true;

        currentStage = Stage.SECOND;

        clickCount = 0;
    }
    public void SetThirdStage()
    {
        // Only the wrap mode changes here, so Take 001 is not restarted and no longer repeats.
        animation["Take 001"].wrapMode = WrapMode.Once;

        currentStage = Stage.THIRD;

        clickCount = 0;
    }

    

    private void SetVisibleAllArrows(bool visible)
    {
        
        for(int i = 0; i < arrowsStorage.transform.childCount; i++)
        {
            var child = arrowsStorage.transform.GetChild(i);

            // Only direct children whose name contains Cone are toggled; other children keep their
            // state.
            if (child.name.Contains("Cone"))
            {
                child.gameObject.SetActive(visible);
            }
        }
    }

    private void SetVisibleMagnetLine(bool visible)
    {
        magnetLines.SetActive(visible);
    }

    void OnMouseUp()
    {
        if (currentStage == Stage.THIRD)
        {
            // Waiting for all playback to end keeps one rotation clip from cutting off the
            // previous one.
            if (!animation.isPlaying)
            {
                // The counter cycles through the four clips: the fifth click (count 4) plays
                // rotate1 again.
                switch (clickCount % 4)
                {
                    case 0:
                        {
                            animation.Play("rotate1");
                            break;
                        }
                    case 1:
                        {
                            animation.Play("rotate2");
                            break;
                        }
                    case 2:
                        {
                            animation.Play("rotate3");
                            break;
                        }
                    case 3:
                        {
                            animation.Play("rotate4");
                            break;
                        }
                }
                clickCount++;
            }
        }
    }
}
