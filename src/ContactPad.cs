/*
 * Forwards mouse press, drag and release on a pad to three delegates and colours the pad by state.
 * The delegates start as empty lambdas, so events raised before anyone subscribes do nothing
 * instead of throwing.
 */
using System;
using UnityEngine;

public class ContactPad : MonoBehaviour
{
    public System.Action<ContactPad> onMouseUp = (pad) => { };
    public System.Action<ContactPad> onMouseDown = (pad) => { };
    public System.Action<ContactPad> onMouseDrag = (pad) => { };

    #region Methods
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnMouseDown()
    {
        onMouseDown(this);
    }
	
	void OnMouseDrag()
	{
		onMouseDrag(this);
	}
	
    void OnMouseUp()
    {
        onMouseUp(this);
    }
    #endregion

    public enum PresentState
    {
        NORMAL, CLICKED, JOINED
    }

    public virtual void SetPresentState(PresentState state)
    {
        switch (state)
        {
            case PresentState.CLICKED:
                {
                    renderer.material.color = Color.green;
                    break;
                }
            case PresentState.NORMAL:
                {
                    renderer.material.color = Color.blue;
                    break;
                }
            case PresentState.JOINED:
                {
                    renderer.material.color = Color.yellow;
                    break;
                }
        }
    }
}
