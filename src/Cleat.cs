/*
 * Tracks whether the target object is inside this trigger collider and passes that flag to
 * stateChange subscribers.
 */
using System;
using UnityEngine;

public class Cleat : MonoBehaviour {
  public GameObject target = null;
  private bool isClutched;

  public Action<bool> stateChange = delegate (bool state) {};

  public bool IsClutched {
    get { return isClutched; }
    set { isClutched = value; }
  }

  void Start() {}

  void Update() {}

  private void OnTriggerEnter(Collider other) {
    if (other.gameObject == target) {
      isClutched = true;
    }
    // This fires on any collider's enter, not just the target's, so subscribers can get the same
    // value more than once.
    stateChange(isClutched);
  }

  private void OnTriggerExit(Collider other) {
    if (other.gameObject == target) {
      isClutched = false;
    }
    stateChange(isClutched);
  }
}
