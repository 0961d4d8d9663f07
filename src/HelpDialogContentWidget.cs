/*
 * Stacks help rows vertically inside a content widget that sits under a clipping NGUI panel.
 * RecalculateContentPosition sets a fixed content width and copies it to each child
 * HelpDialogWidget. It then lets each child resize itself, stacks the children from the top with
 * padding, and sizes and places the content so its top lines up with the clip area's top. In edit
 * mode Update runs this layout every frame; at runtime callers must run it after AddHelpPrefab or
 * Clear.
 */
using System;
using System.Linq;
using UnityEngine;

[ExecuteInEditMode]
public class HelpDialogContentWidget : MonoBehaviour
{
	public int HorizontalPadding = 5;
	public int VerticalPadding = 5;

	private UIWidget widget;
	private UIPanel parentPanel;

	// Use this for initialization
	void Start ()
	{
		widget = GetComponent<UIWidget>();
		parentPanel = GetComponentInParent<UIPanel>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (!Application.isPlaying)
		{
			RecalculateContentPosition();
		}
	}



	public void RecalculateContentPosition()
	{

		// Looks the components up again instead of relying on Start, so the layout also works when
		// called before Start has run.
		widget = GetComponent<UIWidget>();
		// With the default padding of 5 the content width is 534 - 10 = 524.
		widget.width = 534 - HorizontalPadding*2;

		parentPanel = GetComponentInParent<UIPanel>();

		// Children are stacked in the order this call returns them.
		HelpDialogWidget[] helps = GetComponentsInChildren<HelpDialogWidget>();
		(from x in helps.ToList() select x).ToList().ForEach(x => x.Widget.width = widget.width);
		(from x in helps.ToList() select x).ToList().ForEach(x => x.RecalculateSize());
		int heightSum = (from x in helps select x.Widget.height).Sum();
		// One padding gap sits above each row plus one below the last; rows of heights 40 and 60
		// with padding 5 give 100 + 3*5 = 115.
		widget.height = heightSum + (helps.Length + 1) * VerticalPadding;
		for (int i = 0; i < helps.Length; i++)
		{
			if (i == 0)
			{
				HelpDialogWidget item = helps[i];
				Vector3 vector3 = item.transform.localPosition;
				// The first row's centre is placed one padding below the content top: with content
				// 115 and row 40, y = 75/2 - 5 = 32.5, so its top edge is 52.5, 5 below the top at
				// 57.5.
				item.transform.localPosition = new Vector3(vector3.x, Math.Abs(widget.height - item.Widget.height)/2f - VerticalPadding);
			}
			else
			{
				HelpDialogWidget helpPrev = helps[i - 1];
				HelpDialogWidget help = helps[i];
				Vector3 vector3 = help.transform.localPosition;

				// Each later row goes one padding below the previous row's bottom edge: 32.5 - 20
				// - 30 - 5 = -22.5 for a row of height 60, leaving its bottom 5 above the content
				// bottom.
				help.transform.localPosition = new Vector3(vector3.x, helpPrev.transform.localPosition.y - helpPrev.Widget.height / 2f - help.Widget.height / 2f - VerticalPadding);
			}
		}

		// In NGUI's clipRange, index 3 is the clip height and index 1 is the clip centre y.
		int clipHeight = (int) (parentPanel.clipRange[3]);

		// Both branches put the content's top edge at clipY + clipHeight/2 for a centred pivot.
		// Content taller than the clip is moved down by half the excess, and shorter content is
		// moved up by half the gap.
		if (clipHeight < widget.height)
		{
			float coord = Math.Abs(widget.height/2f - clipHeight/2f);
			widget.transform.localPosition = new Vector3(0, -coord + parentPanel.clipRange[1], 0);
		}
		else
		{
			float coord = Math.Abs(widget.height / 2f - clipHeight / 2f);
			widget.transform.localPosition = new Vector3(0, coord + parentPanel.clipRange[1], 0);
		}
	}

	/// <summary>
	/// Only T == KeyHelpHint creates anything; other types are silently ignored. source must really
	/// be a KeyHelpHint or the cast throws. The new row is not laid out until
	/// RecalculateContentPosition runs.
	/// </summary>
	public void AddHelpPrefab<T>(object source)
	{
		if (typeof(T) == typeof (KeyHelpHint))
		{
			KeyHelpHint h = (KeyHelpHint) source;
			var newElement = Instantiate(Resources.Load("GUIPrefabs/HelpWidgets/KeyHelpWidget")) as GameObject;

			if (newElement != null)
			{
				newElement.transform.parent = transform;
				newElement.transform.localScale = Vector3.one;
				var help = newElement.GetComponent<KeyHelpWidget>();
				help.SetContent(h.Key, h.Description);
			}
		}
	}


	public void Clear()
	{
		// Destroy takes effect only at the end of the frame, so each child is detached first; that
		// lowers childCount at once and lets the loop end.
		while (transform.childCount > 0)
		{
			var obj = transform.GetChild(0);
			obj.parent = null;
			Destroy(obj.gameObject);
		}
	}
}
