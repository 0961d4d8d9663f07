/*
 * Whenever activateNextTexture is set, the next Update moves the index to the next of six
 * textures, wrapping around. It applies that texture as _MainTex on both spector and board, then
 * clears the flag.
 */
using UnityEngine;

public class L09_20Engine : MonoBehaviour {
  public GameObject spector;
  public GameObject board;

  public Texture Ar;
  public Texture H;
  public Texture He;
  public Texture Kr;
  public Texture Ne;
  public Texture Xe;

  public bool activateNextTexture = false;

  /// <summary>
  /// The index is incremented before it is used, so the first trigger shows H (index 1); Ar appears
  /// on the sixth trigger, after the wrap.
  /// </summary>
  private int numberTex = 0;

  void Start () {

  }

  void Update () {
    if (activateNextTexture) {
      NextTexture();
      NextBoardTex();
      activateNextTexture = false;
    }
  }

  void NextTexture() {
    Debug.Log(numberTex);
    numberTex ++;

    // Index 5 becomes 6 here and wraps to 0.
    if (numberTex > 5) {
      numberTex = 0;
    }
    switch (numberTex) {
      case 0:
        spector.renderer.material.SetTexture("_MainTex", Ar);
        break;
      case 1:
        spector.renderer.material.SetTexture("_MainTex", H);
        break;
      case 2:
        spector.renderer.material.SetTexture("_MainTex", He);
        break;
      case 3:
        spector.renderer.material.SetTexture("_MainTex", Kr);
        break;
      case 4:
        spector.renderer.material.SetTexture("_MainTex", Ne);
        break;
      case 5:
        spector.renderer.material.SetTexture("_MainTex", Xe);
        break;
    }
  }

  void NextBoardTex() {
    // This relies on NextTexture having already advanced numberTex, which is why Update calls the
    // two in that order.
    switch (numberTex) {
      case 0:
        board.renderer.material.SetTexture("_MainTex", Ar);
        break;
      case 1:
        board.renderer.material.SetTexture("_MainTex", H);
        break;
      case 2:
        board.renderer.material.SetTexture("_MainTex", He);
        break;
      case 3:
        board.renderer.material.SetTexture("_MainTex", Kr);
        break;
      case 4:
        board.renderer.material.SetTexture("_MainTex", Ne);
        break;
      case 5:
        board.renderer.material.SetTexture("_MainTex", Xe);
        break;
    }
  }
}
