/*
 * Links two Cleats, a button and a lamp. An event from either cleat sets IsOpen to that cleat's
 * state, and the last event wins; this turns the cover, switches the lamp off and releases the
 * button. While open, each click toggles the button's pressed position and plays the "magnetic"
 * animation forward or backward, and EndAnimation flips the lamp.
 */
using System;
using UnityEngine;

public class Relay : MonoBehaviour {
  public Cleat cleat1;
  public Cleat cleat2;
  public ClickOnObject button;
  public RelayLamp lamp;
  public GameObject cover;

  private bool isOpen;

  private bool buttonIsPressed = false;
  private float currentAnimationTime = 0;

  /// <summary>
  /// These are the cover's local Euler angles in the open and closed positions.
  /// </summary>
  private Vector3 OPEN_ROTATION = new Vector3(-90, 180, 180);
  private Vector3 CLOSE_ROTATION = new Vector3(-180, 180, 180);

  /// <summary>
  /// These are the button's local z positions when pressed and released.
  /// </summary>
  private float BUTTON_Z_PRESSED = 0.25f;
  private float BUTTON_Z_UNPRESSED = 0.27f;

  public bool IsOpen {
    get { return isOpen; }
    set {
      isOpen = value;

      if (isOpen) {
        cover.transform.localRotation = Quaternion.Euler(OPEN_ROTATION);
      } else {
        cover.transform.localRotation = Quaternion.Euler(CLOSE_ROTATION);
      }

      // Every assignment resets the lamp and the button, even when IsOpen keeps the same value.
      lamp.IsSwitched = false;
      buttonIsPressed = false;
      button.transform.localPosition = new Vector3(button.transform.localPosition.x, button.transform.localPosition.y, BUTTON_Z_UNPRESSED);
    }
  }

  void Start () {
    cleat1.stateChange += change => {cleatChange(change);};
    cleat2.stateChange += change => {cleatChange(change);};
    button.action += () => {ClickOnButton();};
  }
  
  void Update () {
    currentAnimationTime = animation["magnetic"].time;
  }

  private void cleatChange(Boolean state) {
    IsOpen = state;
  }

  private void ClickOnButton() {
    // Clicks do nothing while the relay is closed.
    if (IsOpen) {
      if (buttonIsPressed) {
        buttonIsPressed = !buttonIsPressed;
        button.transform.localPosition = new Vector3(button.transform.localPosition.x, button.transform.localPosition.y, BUTTON_Z_UNPRESSED);
        PlayBackAnimation();
      } else {
        buttonIsPressed = !buttonIsPressed;
        button.transform.localPosition = new Vector3(button.transform.localPosition.x, button.transform.localPosition.y, BUTTON_Z_PRESSED);
        PlayTowardAnimation();
      }
    }
  }

  private void PlayTowardAnimation() {
    animation["magnetic"].time = 0;
    animation["magnetic"].speed = 1;
    animation.Play("magnetic");
  }

  private void PlayBackAnimation() {
    // The reverse playback starts at 1 s with speed -1, so the clip runs backward toward 0.
    animation["magnetic"].time = 1;
    animation["magnetic"].speed = -1;
    animation.Play("magnetic");
  }

  public void StartAnimation() {

  }

  /// <summary>
  /// This flips the lamp; the RelayLamp setter then starts the matching fade.
  /// </summary>
  public void EndAnimation() {
    if (lamp.IsSwitched) {
      lamp.IsSwitched = false;
    } else {
      lamp.IsSwitched = true;
    }
  }
}
