/*
 * Tooltip source for NGUI widgets. When isTooltipable is set, hovering records the mouse-over,
 * registers this object with the Tooltip and starts the Tooltip's TooltipHandle coroutine on this
 * behaviour. Leaving clears the flag. The getters let the Tooltip poll the state, the text and the
 * delay.
 */
using UnityEngine;

public class GUIMonoBehaviour : MonoBehaviour, ITooltipable
{
    public bool isTooltipable;

    public string hintText;

    private bool mouseOver = false;

    public float needTimeToFixed = 2;

    public void OnMouseOver()
    {
        if (isTooltipable)
        {
            mouseOver = true;

            GUIManager.Instance.Tooltip.SetCurrentTooltipableObject(this);

            // The coroutine runs on this behaviour, so it stops if this object is deactivated.
            // Each hover starts a new one.
            StartCoroutine(GUIManager.Instance.Tooltip.TooltipHandle());
        }
    }

    public void OnHover(bool isOver)
    {
        if (isOver) OnMouseOver(); else OnMouseExit();
    }

    public void OnMouseExit()
    {
        if (isTooltipable)
        {
            mouseOver = false;
        }
    }

    public bool IsMouseOver()
    {
        return mouseOver;
    }

    public float GetNeedTimeToFixed()
    {
        return needTimeToFixed;
    }

    public string GetHintText()
    {
        return this.hintText;
    }

    public GameObject GetTooltipableGameObject()
    {
        return this.gameObject;
    }
}
