/*
 * Animation of the detection panel's sprite: while enabled, the sprite's colour goes from From to
 * To and back again, once each Period seconds.
 */
using UnityEngine;

public class UISpriteLerp : MonoBehaviour
{
    public Color From = Color.white;
    public Color To = new Color(1f, 1f, 1f, 0.3f);
    public float Period = 2f;

    private UISprite sprite;
    private float time;

    void OnEnable()
    {
        time = 0f;
    }

    void Update()
    {
        if (sprite == null)
        {
            sprite = GetComponent<UISprite>();
        }
        time += Time.deltaTime;
        sprite.color = Color.Lerp(From, To, Mathf.PingPong(time * 2f / Period, 1f));
    }
}
