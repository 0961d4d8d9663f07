/*
 * A help row showing a key name label and a description label side by side. RecalculateSize takes
 * the row height from the taller label plus padding, splits the width between the labels by
 * percentage and pins both to the top-left. It runs on every OnGUI call, and once from Update when
 * init is ticked.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class KeyHelpWidget : HelpDialogWidget
{
	public UILabel KeyNameLabel;
	public UILabel KeyDescriptionLabel;

	public int Padding = 5;

	[Range(5, 100)]
	public float PercentageOfKeyNameLabel = 25;

	public bool init;

	private UIWidget widget;

	// Use this for initialization
	void Start ()
	{
		widget = GetComponent<UIWidget>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (init)
		{
			Init();
			init = false;
		}
	}



	void OnGUI()
	{
		Init();
	}


	private void Init()
	{
		RecalculateSize();
	}

	public override void RecalculateSize()
	{
		// Labels of heights 20 and 36 with padding 5 give a row height of 46.
		int maxHeight = Math.Max(KeyNameLabel.height, KeyDescriptionLabel.height) + Padding * 2;

		Widget.height = maxHeight;

		// Padding is taken three times, at the left, between the labels and at the right: a width
		// of 524 leaves 509.
		int residualWidth = Widget.width - Padding*3;

		// With 25 percent and 509 left, the key label gets 127 (127.25 truncated) and the
		// description gets 381.
		KeyNameLabel.width = (int)(residualWidth * (PercentageOfKeyNameLabel/100f));
		KeyDescriptionLabel.width = (int)(residualWidth * ((100f - PercentageOfKeyNameLabel) / 100f));


		RecalculateLabelsPosition();
	}

	public override UIWidget Widget
	{
		get
		{
			if (widget == null)
			{
				widget = GetComponent<UIWidget>();
			}

			return widget;
		}
	}


	private void RecalculatePositionsInParent()
	{
		
	}

	private void RecalculateLabelsPosition()
	{
		// Widget.width/2 is integer division. For width 524 the key label sits at x = -257 and the
		// description at -262 + 127 + 10 = -125, both one padding below the top.
		KeyNameLabel.transform.localPosition = new Vector3(-Widget.width/2 + Padding, Widget.height/2 - KeyNameLabel.height / 2 - Padding);
		KeyDescriptionLabel.transform.localPosition = new Vector3(-Widget.width / 2 + KeyNameLabel.width + 2 * Padding, Widget.height / 2 - KeyDescriptionLabel.height / 2 - Padding);
	}

	/// <summary>
	/// Only sets text; RecalculateSize must run afterwards to fit the row to the new label heights.
	/// </summary>
	public void SetContent(string key, string description)
	{
		KeyNameLabel.text = key;
		KeyDescriptionLabel.text = description;
	}
}
