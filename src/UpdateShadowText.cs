/*
 * Copies this TextMesh's text into Shadow at Start and on every frame, so the shadow always shows
 * the same words.
 */
using UnityEngine;

[RequireComponent(typeof(TextMesh))]
public class UpdateShadowText : MonoBehaviour {
  public TextMesh Shadow;
  private TextMesh current;
  private string strValue;
  private string tempStr;

  void Start() {
    current = GetComponent<TextMesh>();
    strValue = current.text;
    
    Shadow.text = current.text;

  }

	void Update () {
    Shadow.text = current.text;
	}
}
