/*
 * A PlayMaker action that passes chosen commands to the GUIManager timer: show or hide it, begin,
 * pause, resume, stop, or copy its current time into an FSM float. The commands run once in
 * OnEnter; only the time copy repeats each frame in OnUpdate, while everyFrame keeps the action
 * running.
 */
using UnityEngine;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;

[ActionCategory("NEW GUI")]
public class TimerActions : ParentActions
{
	[Tooltip("Параметр видимости таймера")]
	public FsmBool visible;
	[Tooltip("В эту переменную можно сохранить текущее время таймера")]
	public FsmFloat time;

	string[] options;
	Dictionary<string, OptionInfo> optionsInfo;

	public TimerActions()
	{
		// Order matters, because chosen indexes from GetChoicedIndexes are mapped to names through
		// this array.
		this.options = new string[] {
			"Visible",
			"Begin",
			"Pause",
			"Resume",
			"Stop",
			"CurrentTime"
		};

		this.optionsInfo = new Dictionary<string, OptionInfo>
		{
			{ "Visible",
				new OptionInfo (
				 	"Visible",
				 	new string[] { "visible" }
				 )
			},
			{ "Begin",
				new OptionInfo ("Begin" )
			},
			{ "Pause",
				new OptionInfo ("Pause" )
			},
			{ "Resume",
				new OptionInfo ("Resume" )
			},
			{ "Stop",
				new OptionInfo ("Stop" )
			},
			{ "CurrentTime",
				new OptionInfo (
					"CurrentTime",
					new string[] { "time" },
					true 
				)
			}
		};
	}

	public override void OnEnter ()
	{
		foreach(int optionIndex in GetChoicedIndexes()) {
			string currentOption = this.options[optionIndex];

			if (currentOption == "Visible") {
				GUIManager.Instance.Timer.SetVisible (visible.Value);
			}
			if (currentOption == "Begin") {
				GUIManager.Instance.Timer.Begin ();
			}
			if (currentOption == "Pause") {
				GUIManager.Instance.Timer.Pause ();
			}
			if (currentOption == "Resume") {
				GUIManager.Instance.Timer.Resume ();
			}
			if (currentOption == "Stop") {
				GUIManager.Instance.Timer.Stop ();
			}
			// Copies the value on entry, so the float is filled even when the action finishes
			// right away.
			if (currentOption == "CurrentTime") {
				this.time.Value = GUIManager.Instance.Timer.GetCurrentTime ();
			}
		}

		if (!everyFrame.Value)
			this.Finish ();
	}
	/// <summary>
	/// Reads the time again each frame; Begin, Pause and the other commands are not repeated here.
	/// </summary>
	public override void OnUpdate()
	{
		foreach(int optionIndex in GetChoicedIndexes()) {
			string currentOption = this.options[optionIndex];

			if (currentOption == "CurrentTime") {
				this.time.Value = GUIManager.Instance.Timer.GetCurrentTime ();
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
}
