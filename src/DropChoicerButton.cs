/*
 * One entry in a DropChoicer. Its value is its label text, and a click reports it to the owning
 * choicer. A change of left offset, made through the setter or detected each frame in Update
 * (including edit mode), narrows the label and moves it right by that offset.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DropChoicerButton : MonoBehaviour
{
    public DropChoicer choicer;
    public UILabel label;
    public float leftOffSet = 0;
    /// <summary>
    /// The offset last laid out, so RecalculateOffset runs only when the value differs.
    /// </summary>
    private float oldLeftOffSet = 0;

    public float LeftOffSet
    {
        get
        {
            return leftOffSet;
        }
        set
        {
            leftOffSet = value;
            CheckLeftOffSet();
        }
    }

    public string Value
    {
        get
        {
            if (label != null)
            {
                return label.text;
            }
            return string.Empty;
        }
        set
        {
            if (label != null)
            {
                label.text = value;
            }
        }
    }

    void Start()
    {

    }

    void Update()
    {
        CheckLeftOffSet();
    }

    void OnClick()
    {
        if (choicer != null)
        {
            choicer.ClickOnButton(this);
        }
    }

    void CheckLeftOffSet()
    {
        if (leftOffSet != oldLeftOffSet)
        {
            RecalculateOffset();
            oldLeftOffSet = leftOffSet;
        }
    }

    public void RecalculateOffset()
    {
        // Takes the first UILabel among the children, inactive ones included. It uses the same
        // formula as the choicer's header label: a sprite width of 200 and an offset of 10 give
        // width 190 and X -90.
        var childLabel = GetComponentsInChildren<UILabel>(true)[0];
        var parent     = GetComponent<UISprite>();

        childLabel.width = (int)(parent.width - leftOffSet);
        childLabel.transform.localPosition = new Vector3(-childLabel.width / 2 + leftOffSet / 2, 0, 0);
    }

}
