/*
 * A PlayMaker action that drives three on-screen text info blocks, each addressed by its own key.
 * The constructor builds the option list and, for each option, the FSM fields it uses; OnEnter
 * then applies every chosen option once, and OnUpdate reapplies only the text and icon of the
 * chosen blocks. Each setter call comes after TextInfo.ReInit with the block's key, since the
 * setters themselves take no key. ShowAll and HideAll act on all three blocks at once, and only on
 * entry.
 */
using UnityEngine;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;

[ActionCategory("NEW GUI")]
public class TextInfosActions : ParentActions
{
	[Tooltip("Параметр видимости заголовка")]
	public FsmBool firstVisible;
	[Tooltip("Текст, который зададим зоне")]
	public FsmString firstText;
	[Tooltip("Текст, который зададим подсказке")]
	public FsmString firstHint;
	[Tooltip("Текстура, которую можно задать в качестве иконки")]
	public FsmTexture firstTexture;

	[Tooltip("Параметр видимости заголовка")]
	public FsmBool secondVisible;
	[Tooltip("Текст, который зададим зоне")]
	public FsmString secondText;
	[Tooltip("Текст, который зададим подсказке")]
	public FsmString secondHint;
	[Tooltip("Текстура, которую можно задать в качестве иконки")]
	public FsmTexture secondTexture;

	[Tooltip("Параметр видимости заголовка")]
	public FsmBool thirdVisible;
	[Tooltip("Текст, который зададим зоне")]
	public FsmString thirdText;
	[Tooltip("Текст, который зададим подсказке")]
	public FsmString thirdHint;
	[Tooltip("Текстура, которую можно задать в качестве иконки")]
	public FsmTexture thirdTexture;

	string[] options;
	Dictionary<string, OptionInfo> optionsInfo;

	public TextInfosActions ()
	{
		// Positions here matter: OnEnter and OnUpdate map each chosen index back to a name through
		// this array, so reordering it changes which option an index means.
		this.options = new string[] { 
			"FIRST",
			"SECOND",
			"THIRD",
			"ShowAll",
			"HideAll"
		};

		// Keys must equal the names in options, because the handlers look entries up by those
		// strings; within each block the sub-option order (Visible, Text, Hint, Icon) is what
		// subInfos is indexed by.
		this.optionsInfo = new Dictionary<string, OptionInfo>
		{
			{ "FIRST", new OptionInfo (
					"FIRST",
					new SubOptionsInfo[] {
						new SubOptionsInfo ("Visible", new string[] {
							"firstVisible"
						}),
						new SubOptionsInfo ("Text", new string[] {
							"firstText"
						}),
						new SubOptionsInfo ("Hint", new string[] {
							"firstHint"
						}),
						new SubOptionsInfo ("Icon", new string[] {
							"firstTexture"
						})
					},
					true
				)
			},
			{ "SECOND", new OptionInfo (
					"SECOND",
					new SubOptionsInfo[] {
						new SubOptionsInfo ("Visible", new string[] {
							"secondVisible"
						}),
						new SubOptionsInfo ("Text", new string[] {
							"secondText"
						}),
						new SubOptionsInfo ("Hint", new string[] {
							"secondHint"
						}),
						new SubOptionsInfo ("Icon", new string[] {
							"secondTexture"
						})
					},
					true
				)
			},
			{ "THIRD", new OptionInfo (
					"THIRD",
					new SubOptionsInfo[] {
						new SubOptionsInfo ("Visible", new string[] {
							"thirdVisible"
						}),
						new SubOptionsInfo ("Text", new string[] {
							"thirdText"
						}),
						new SubOptionsInfo ("Hint", new string[] {
							"thirdHint"
						}),
						new SubOptionsInfo ("Icon", new string[] {
							"thirdTexture"
						})
					},
					true
				)
			},

			{ "ShowAll",
				new OptionInfo ("ShowAll", new string[0])
			},
			{ "HideAll",
				new OptionInfo ("HideAll", new string[0])
			}
		};
	}

	public override void OnEnter ()
	{
		// Each chosen option is handled in its own pass, so choosing FIRST and THIRD updates both
		// blocks; isUpdate is false here, so all four sub-options can apply.
		foreach(int optionIndex in GetChoicedIndexes()) {
			string currentOption = this.options [optionIndex];

			if (currentOption == "FIRST")
				HandleFirstText (optionIndex, this.optionsInfo ["FIRST"], false);
			if (currentOption == "SECOND")
				HandleSecondText (optionIndex, this.optionsInfo ["SECOND"], false);
			if (currentOption == "THIRD")
				HandleThirdText (optionIndex, this.optionsInfo ["THIRD"], false);
			if (currentOption == "ShowAll")
				SetVisibleAll (true);
			if (currentOption == "HideAll")
				SetVisibleAll (false);
		}

		// With everyFrame off the action ends here and OnUpdate is not reached; with it on, the
		// action stays active so OnUpdate can refresh the text every frame.
		if (!everyFrame.Value)
			this.Finish ();
	}

	/// <summary>
	/// Per-frame pass: ShowAll and HideAll are left out and isUpdate is true, so only the Text and
	/// Icon sub-options are sent again; visibility and hint stay as OnEnter set them.
	/// </summary>
	public override void OnUpdate ()
	{
		foreach(int optionIndex in GetChoicedIndexes()) {
			string currentOption = this.options[optionIndex];

			if (currentOption == "FIRST") {
				HandleFirstText (optionIndex, this.optionsInfo ["FIRST"], true);
			}
			if (currentOption == "SECOND") {
				HandleSecondText (optionIndex, this.optionsInfo ["SECOND"], true);
			}
			if (currentOption == "THIRD") {
				HandleThirdText (optionIndex, this.optionsInfo ["THIRD"], true);
			}
		}
	}

	public override string[] OPTIONS()
	{
		return options;
	}

	public override Dictionary<string, OptionInfo> OptionsInfos()
	{
		return optionsInfo;
	}

	/// <summary>
	/// Applies one visibility value to all three blocks in turn, calling ReInit with each block's
	/// key before its SetVisible.
	/// </summary>
	void SetVisibleAll(bool visible) {
		TextInfo.ReInit("TEXT_INFO_ONE");
		TextInfo.SetVisible(visible);
		TextInfo.ReInit("TEXT_INFO_TWO");
		TextInfo.SetVisible(visible);
		TextInfo.ReInit("TEXT_INFO_THREE");
		TextInfo.SetVisible(visible);
	}

	/// <summary>
	/// Runs only the sub-options chosen for this option index, each found by position in
	/// optionInfo.subInfos; for example, chosen sub-indexes 1 and 3 give Text and Icon, which send
	/// firstText and firstTexture to block one.
	/// </summary>
	void HandleFirstText(int optionIndex, OptionInfo optionInfo, bool isUpdate) {
		int[] choicedSubOptionsIndexes = GetChoicedSubOptions (optionIndex);
		foreach (int subOptionIndex in choicedSubOptionsIndexes) {
			SubOptionsInfo subOptionInfo = optionInfo.subInfos[subOptionIndex];
			if (subOptionInfo.subOption == "Visible" && !isUpdate) {
				TextInfo.ReInit ("TEXT_INFO_ONE");
				TextInfo.SetVisible (firstVisible.Value);
			}
			if (subOptionInfo.subOption == "Text") {
				TextInfo.ReInit ("TEXT_INFO_ONE");
				TextInfo.SetText (firstText.Value);
			}
			if (subOptionInfo.subOption == "Hint" && !isUpdate) {
				TextInfo.ReInit ("TEXT_INFO_ONE");
				TextInfo.SetHint (firstHint.Value);
			}
			if (subOptionInfo.subOption == "Icon") {
				TextInfo.ReInit ("TEXT_INFO_ONE");
				TextInfo.SetIcon (firstTexture.Value);
			}
		}
	}

	/// <summary>
	/// Same steps as HandleFirstText, but for the second block and the second* fields.
	/// </summary>
	void HandleSecondText(int optionIndex, OptionInfo optionInfo, bool isUpdate) {
		int[] choicedSubOptionsIndexes = GetChoicedSubOptions (optionIndex);
		foreach (int subOptionIndex in choicedSubOptionsIndexes) {
			SubOptionsInfo subOptionInfo = optionInfo.subInfos[subOptionIndex];
			if (subOptionInfo.subOption == "Visible" && !isUpdate) {
				TextInfo.ReInit ("TEXT_INFO_TWO");
				TextInfo.SetVisible (secondVisible.Value);
			}
			if (subOptionInfo.subOption == "Text") {
				TextInfo.ReInit ("TEXT_INFO_TWO");
				TextInfo.SetText (secondText.Value);
			}
			if (subOptionInfo.subOption == "Hint" && !isUpdate) {
				TextInfo.ReInit ("TEXT_INFO_TWO");
				TextInfo.SetHint (secondHint.Value);
			}
			if (subOptionInfo.subOption == "Icon") {
				TextInfo.ReInit ("TEXT_INFO_TWO");
				TextInfo.SetIcon (secondTexture.Value);
			}
		}
	}

	/// <summary>
	/// Same steps as HandleFirstText, for the third block and the third* fields.
	/// </summary>
	void HandleThirdText(int optionIndex, OptionInfo optionInfo, bool isUpdate) {
		int[] choicedSubOptionsIndexes = GetChoicedSubOptions (optionIndex);
		foreach (int subOptionIndex in choicedSubOptionsIndexes) {
			SubOptionsInfo subOptionInfo = optionInfo.subInfos[subOptionIndex];
			if (subOptionInfo.subOption == "Visible" && !isUpdate) {
				TextInfo.ReInit ("TEXT_INFO_THREE");
				TextInfo.SetVisible (thirdVisible.Value);
			}
			if (subOptionInfo.subOption == "Text") {
				TextInfo.ReInit ("TEXT_INFO_THREE");
				TextInfo.SetText (thirdText.Value);
			}
			if (subOptionInfo.subOption == "Hint" && !isUpdate) {
				TextInfo.ReInit ("TEXT_INFO_THREE");
				TextInfo.SetHint (thirdHint.Value);
			}
			if (subOptionInfo.subOption == "Icon") {
				TextInfo.ReInit ("TEXT_INFO_THREE");
				TextInfo.SetIcon (thirdTexture.Value);
			}
		}
	}
}
