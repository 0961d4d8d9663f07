/*
 * Implements an editable cell bound to an Input<int>, Input<float> or Input<string> model item.
 * Initialization reads the model's exact generic type and uses it to set the validation, the
 * starting text, the auto-check flags and the reference value. Each frame, the cell can check its
 * text against the model's StandartValue plus or minus DeviationValue and colour its background to
 * match. The mouse wheel over the field, or the up and down buttons, steps the number by
 * DeltaChangeValue. Every edit raises ValueChange, so formula cells that subscribed to this one
 * recalculate.
 */
using UnityEngine;
using System;
using System.Globalization;
using NewModelData;

public class TableInput : TableInputParentAddingState, TableComponentParent.Checkable, TableComponentParent.TableCell
{
		private ModelItemParent inputModel;
		private bool autoCheck = true;
		private bool autoChangeColor = true;

		private string rightValue = string.Empty;

		protected override void CustomStart()
		{
			base.CustomStart();
			// Hooks NGUI's onChange, so typed edits notify dependent formula cells.
			input.onChange.Add(new EventDelegate(InputChange));
		}

		protected override void CustomUpdate()
		{
			base.CustomUpdate();
			// The check runs every frame, so the colour also follows values set by formulas or by
			// SetValue.
			if (autoCheck)
			{
				Check(autoChangeColor);
			}
			// A negative wheel axis steps the value down and a positive one steps it up, but only
			// while the pointer ray hits this input.
			if (UnityEngine.Input.GetAxis("Mouse ScrollWheel") < 0f && MouseScrollOverWidget())
			{
				DownButtonClick();
			}
			if (UnityEngine.Input.GetAxis("Mouse ScrollWheel") > 0f && MouseScrollOverWidget())
			{
				UpButtonClick();
			}
		}

		/// <summary>
		/// Must be called before the cell is used. Until then InputType is None and every check
		/// reports the value as wrong.
		/// </summary>
		public void Initialization(ModelItemParent _inputModel)
		{
			inputModel = _inputModel;
			if (InputType == InputType.Float)
			{
				input.validation = UIInput.Validation.Float;
				Input<float> floatInput = (Input<float>)inputModel;
				// Float values are written with the invariant culture, so they use "." and match
				// the invariant parsing in Check and in stepping.
				input.value = floatInput.InitValue.mValue.ToString(CultureInfo.InvariantCulture);
				autoCheck = floatInput.AutoCheck;
				autoChangeColor = floatInput.AutoCheckBackgroundChange;
				rightValue = floatInput.StandartValue.mValue.ToString(CultureInfo.InvariantCulture);
			}
			if (InputType == InputType.Integer)
			{
				input.validation = UIInput.Validation.Integer;
				Input<int> intInput = (Input<int>)inputModel;
				input.value = intInput.InitValue.mValue.ToString();
				autoCheck = intInput.AutoCheck;
				autoChangeColor = intInput.AutoCheckBackgroundChange;
				rightValue = intInput.StandartValue.mValue.ToString();
			}
			if (InputType == InputType.String)
			{
				input.validation = UIInput.Validation.None;
				Input<string> stringInput = (Input<string>)inputModel;
				input.value = stringInput.InitValue.mValue.ToString();
				autoCheck = stringInput.AutoCheck;
				autoChangeColor = stringInput.AutoCheckBackgroundChange;
				rightValue = stringInput.StandartValue.mValue.ToString();
			}
		}

		private void InputChange()
		{
			ValueChange();
		}

		protected override void ValueChange()
		{
			base.ValueChange();
		}

		/// <summary>
		/// Empty or unparseable text, and the String and None types, leave the value unchanged. For
		/// example, an Integer cell holding "7" with a delta of 2 becomes "9" on an up step.
		/// </summary>
		private void ButtonClickCalculateValue(bool positive)
		{
			if (input.value != null && input.value != string.Empty)
			{
				if (InputType == InputType.Integer)
				{
					Input<int> intInput = (Input<int>)inputModel;
					int value;
					// Text that is not yet a number, such as a lone "-" while typing, makes the
					// step do nothing.
					if (!int.TryParse(input.value, out value))
					{
						return;
					}
					if (positive)
					{
						value += intInput.DeltaChangeValue.mValue;
					}
					else
					{
						value -= intInput.DeltaChangeValue.mValue;
					}
					input.value = value.ToString();
				}
				else if (InputType == InputType.Float)
				{
					Input<float> floatInput = (Input<float>)inputModel;
					float value;
					if (!float.TryParse(input.value, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
					{
						return;
					}
					if (positive)
					{
						value += floatInput.DeltaChangeValue.mValue;
					}
					else
					{
						value -= floatInput.DeltaChangeValue.mValue;
					}
					input.value = value.ToString(CultureInfo.InvariantCulture);
				}
			}
		}

		public void UpButtonClick()
		{
			ButtonClickCalculateValue(true);
		}

		public void DownButtonClick()
		{
			ButtonClickCalculateValue(false);
		}

		/// <summary>
		/// Compares the exact runtime type, so a subclass of Input&lt;int&gt; maps to None.
		/// </summary>
		public InputType InputType
		{
			get
			{
				if (inputModel != null)
				{
					if (inputModel.GetType() == typeof(Input<int>))
					{
						return InputType.Integer;
					}
					if (inputModel.GetType() == typeof(Input<float>))
					{
						return InputType.Float;
					}
					if (inputModel.GetType() == typeof(Input<string>))
					{
						return InputType.String;
					}
				}
				return InputType.None;
			}
		}

		/// <summary>
		/// The background is recoloured only when asked, but the result is returned either way.
		/// </summary>
		public bool Check(bool withColorChange)
		{
			bool isRight = Check();
			if (withColorChange)
			{
				if (isRight)
				{
					back.color = GetNormalColorFromInputModel();
				}
				else
				{
					back.color = GetErrorColorFromInputModel();
				}
			}
			return isRight;
		}

		public void RevertToRightValue()
		{
			SetValue(rightValue);
		}

		private Color GetErrorColorFromInputModel()
		{
			return GetColorFromInputModel(false);
		}

		private Color GetNormalColorFromInputModel()
		{
			return GetColorFromInputModel(true);
		}

		/// <summary>
		/// If the colour text fails to parse, or the type is None, the fallback is red.
		/// </summary>
		private Color GetColorFromInputModel(bool normal)
		{
			if (InputType == InputType.Integer)
			{
				Input<int> intInput = (Input<int>)inputModel;
				Color color;
				string colorText = intInput.ErrorBackgroundColor;
				if (normal)
				{
					colorText = intInput.BackgroundColor;
				}
				if (OtherUtils.StringToColor(colorText, out color))
				{
					return color;
				}
				return Color.red;
			}
			if (InputType == InputType.Float)
			{
				Input<float> floatInput = (Input<float>)inputModel;
				Color color;
				string colorText = floatInput.ErrorBackgroundColor;
				if (normal)
				{
					colorText = floatInput.BackgroundColor;
				}
				if (OtherUtils.StringToColor(colorText, out color))
				{
					return color;
				}
				return Color.red;
			}
			if (InputType == InputType.String)
			{
				Input<string> stringInput = (Input<string>)inputModel;
				Color color;
				string colorText = stringInput.ErrorBackgroundColor;
				if (normal)
				{
					colorText = stringInput.BackgroundColor;
				}
				if (OtherUtils.StringToColor(colorText, out color))
				{
					return color;
				}
				return Color.red;
			}
			return Color.red;
		}

		/// <summary>
		/// The range is inclusive. A standard of 10 with a deviation of 2 accepts 8 to 12, so "13"
		/// fails. Empty text always fails, and String values need exact, case-sensitive equality.
		/// </summary>
		private bool Check()
		{
			if (input.value != null && input.value != string.Empty)
			{
				if (InputType == InputType.Integer)
				{
					Input<int> intInput = (Input<int>)inputModel;
					int value;
					if (!int.TryParse(input.value, out value))
					{
						return false;
					}
					int min = intInput.StandartValue.mValue - intInput.DeviationValue.mValue;
					int max = intInput.StandartValue.mValue + intInput.DeviationValue.mValue;
					return value >= min && value <= max;
				}
				if (InputType == InputType.Float)
				{
					Input<float> floatInput = (Input<float>)inputModel;
					float value;
					if (!float.TryParse(input.value, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
					{
						return false;
					}
					float min = floatInput.StandartValue.mValue - floatInput.DeviationValue.mValue;
					float max = floatInput.StandartValue.mValue + floatInput.DeviationValue.mValue;
					return value >= min && value <= max;
				}
				if (InputType == InputType.String)
				{
					Input<string> stringInput = (Input<string>)inputModel;
					return input.value == stringInput.StandartValue.mValue;
				}
			}
			return false;
		}

		/// <summary>
		/// A model with I=3 and J=5 gives "3_5".
		/// </summary>
		public string GetName()
		{
			return inputModel.I.ToString() + "_" + inputModel.J.ToString();
		}

		/// <summary>
		/// Only the nearest collider along the ray counts, so another collider in front of the
		/// input blocks the match.
		/// </summary>
		private bool MouseScrollOverWidget()
		{
			Camera uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
			Ray ray = uiCamera.ScreenPointToRay(UnityEngine.Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit) && hit.collider == input.gameObject.collider)
			{
				return true;
			}
			return false;
		}

		public ModelItemParent GetModelItemParent()
		{
			return inputModel;
		}

		public override string GetValue()
		{
			return input.value;
		}

		/// <summary>
		/// The text is always accepted and written as given, with no validation.
		/// </summary>
		public override bool SetValue(string mValue)
		{
			Debug.Log("Set Value = " + mValue);
			input.value = mValue;
			return true;
		}

		/// <summary>
		/// Updates both the model's standard and the cached rightValue, so later checks and reverts
		/// agree. A failed parse changes nothing, and floats are stored re-formatted, so "1.50"
		/// becomes "1.5".
		/// </summary>
		public bool SetRightValue(string mValue)
		{
			if (InputType == InputType.Integer)
			{
				Input<int> intInput = (Input<int>)inputModel;
				int value;
				if (int.TryParse(mValue, out value))
				{
					intInput.StandartValue.mValue = value;
					rightValue = value.ToString();
					return true;
				}
				return false;
			}
			if (InputType == InputType.Float)
			{
				Input<float> floatInput = (Input<float>)inputModel;
				float value;
				if (float.TryParse(mValue, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
				{
					floatInput.StandartValue.mValue = value;
					rightValue = value.ToString(CultureInfo.InvariantCulture);
					return true;
				}
				return false;
			}
			if (InputType == InputType.String)
			{
				Input<string> stringInput = (Input<string>)inputModel;
				stringInput.StandartValue.mValue = mValue;
				rightValue = mValue;
				return true;
			}
			return false;
		}
}
