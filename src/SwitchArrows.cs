/*
 * Two arrow objects flank this object and step the sibling ObjectSwitcher backward or forward when
 * clicked or collided with. Awake gives each arrow a LookaAtCamera component plus mouse-down and
 * collision hooks. Update keeps the arrows at Distance to the world left and right. Enabling or
 * disabling this component shows or hides them.
 */
using UnityEngine;

/// <summary>
/// Manages objects which appear on the left and right sides of stage. Used for switching levels in UI. 
/// </summary>
[RequireComponent(typeof(ObjectSwitcher))]
public class SwitchArrows : MonoBehaviour {
  public GameObject ArrowLeft;
  public GameObject ArrowRight;
  public float Distance;
  ObjectSwitcher switcher;

	void Awake () {
    switcher = gameObject.GetComponent<ObjectSwitcher>();

    ArrowLeft.AddComponent<LookaAtCamera>();
    ArrowLeft.GetComponent<LookaAtCamera>().additionalRotation = new Vector3(-90, 180, 0);
    ArrowRight.AddComponent<LookaAtCamera>();
    ArrowRight.GetComponent<LookaAtCamera>().additionalRotation = new Vector3(90, 0, 0);

    ArrowLeft.AddComponent<EVOnMouseDown>();
    EVOnMouseDown customMouseDown = ArrowLeft.GetComponent<EVOnMouseDown>();
    customMouseDown.callBacks += LeftClick;
    customMouseDown.DisableEventAfterExecution = true;

    ArrowRight.AddComponent<EVOnMouseDown>();
    customMouseDown = ArrowRight.GetComponent<EVOnMouseDown>();
    customMouseDown.callBacks += RightClick;
    customMouseDown.DisableEventAfterExecution = true;

    ArrowLeft.AddComponent<EVOnCollision>();
    EVOnCollision customCollisionEnt = ArrowLeft.GetComponent<EVOnCollision>();
    customCollisionEnt.DisableEventAfterExecution = true;
    customCollisionEnt.callBacks += LeftClick;

    ArrowRight.AddComponent<EVOnCollision>();
    customCollisionEnt = ArrowRight.GetComponent<EVOnCollision>();
    customCollisionEnt.DisableEventAfterExecution = true;
    customCollisionEnt.callBacks += RightClick;
	}
	
  void LeftClick() {
    switcher.ActivatePrev();
    // Turns the left collision hook off after a switch; ResetLeftArrow turns both hooks back on.
    ArrowLeft.GetComponent<EVOnCollision>().enabled = false;
  }
  void RightClick() {
    switcher.ActivateNext();
    ArrowRight.GetComponent<EVOnCollision>().enabled = false;
  }
  void ResetLeftArrow() {
    ArrowLeft.GetComponent<EVOnCollision>().enabled = true;
    ArrowLeft.GetComponent<EVOnMouseDown>().enabled = true;
  }
  void ResetRightArrow() {
    ArrowRight.GetComponent<EVOnCollision>().enabled = true;
    ArrowRight.GetComponent<EVOnMouseDown>().enabled = true;
  }

	void Update () {
    // Uses world axes, not this object's rotation, so the arrows stay on the world's left and
    // right even when the object turns.
    ArrowLeft.transform.position = transform.position + Vector3.left * Distance;
    ArrowRight.transform.position = transform.position + Vector3.right * Distance;
	}
  void OnEnable() {
    ArrowRight.SetActive(true);
    ArrowLeft.SetActive(true);
  }
  void OnDisable() {
    // Unity treats destroyed objects as false, so these checks skip arrows that were already
    // destroyed, for example while the scene is torn down.
    if(ArrowRight)
      ArrowRight.SetActive(false);
    if(ArrowLeft)
    ArrowLeft.SetActive(false);
  }
}
