/*
 * Polls the settings panel each frame and mirrors whether any panel has changed into Enable, whose
 * setter picks the label color, keeps the sprite opaque and switches the click collider.
 */
using System;

using UnityEngine;

public class ApplyButton : MonoBehaviour {

	public Color EnableFontColor;
	public Color DisableFontColor;

	private Boolean enable = true;
	public Boolean Enable {
		get { return enable; }
		set {
			enable = value;
			UILabel label = GetComponentInChildren<UILabel> ();
			UISprite sprite = GetComponentInChildren<UISprite> ();
			BoxCollider collider = GetComponent<BoxCollider> ();
			if (enable) {
				sprite.color = new Color (sprite.color.r, sprite.color.g, sprite.color.b, 1.0f);
				label.color = EnableFontColor;
			} else {
				sprite.color = new Color (sprite.color.r, sprite.color.g, sprite.color.b, 1.0f);
				label.color = DisableFontColor;
			}
			collider.enabled = enable;
			gameObject.SetActive (false);
			gameObject.SetActive (true);
		}
	}

	void Start () {
		
	}

	void Update () {
		// Assigns only when the state differs, so the setter's work and the SetActive toggle don't
		// run every frame.
		if (GUIManager.Instance.SettingsPanel.PanelsIsChanged() != Enable) {
			Enable = GUIManager.Instance.SettingsPanel.PanelsIsChanged ();
		}
	}

}
