/*
 * Copies the inspector-set depth onto the assigned UI widget once, when the component starts.
 */
using UnityEngine;

public class DepthSetter : MonoBehaviour
{
  public UIWidget widget;
  public int depth;

  void Start()
  {
    widget.depth = depth;
  }

  void Update()
  {

  }
}
