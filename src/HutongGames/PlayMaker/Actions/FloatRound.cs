/*
 * Rounds a float variable to between zero and four decimal places. The numeric result goes to a
 * float variable and a fixed-point text to a string variable, and either output is written only
 * when its field is set. The action runs once on entry, or every frame when everyFrame is set.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.Math)]
	[Tooltip("Round Float with decimal places.")]
	public class FloatRound : FsmStateAction
	{
		/// <summary>
		/// Each value's position gives the number of decimal places, from None = 0 to Four = 4.
		/// </summary>
		public enum Operation {None, One, Two, Three, Four};
		
		[RequiredField]
		[UIHint(UIHint.Variable)]
		public FsmFloat floatVariable;
		[UIHint(UIHint.Variable)]
		public FsmFloat storeFloatResult;
		[UIHint(UIHint.Variable)]
		public FsmString storeStringResult;	
		
		public Operation decimalPlaces = FloatRound.Operation.Two;
		
		public bool everyFrame;		
		
		public override void Reset()
		{
			floatVariable = null;
			storeFloatResult = null;
			storeStringResult = null;
			decimalPlaces = FloatRound.Operation.Two;
			everyFrame = false;		
		}

		// Code that runs on entering the state.
		public override void OnEnter()
		{
			DoConvertFloat();
			
			// With everyFrame set the action stays active, and OnUpdate recomputes the outputs
			// each frame.
			if (!everyFrame)
			{
				Finish();
			}
		}
		
		// Code that runs every frame.
		public override void OnUpdate()
		{
			DoConvertFloat();
		}
			
		void DoConvertFloat()
		{
			if (storeFloatResult != null)
			{
				switch (this.decimalPlaces)
				{
					case (FloatRound.Operation.None):						
						// Mathf.Round sends exact halves to the even neighbour, so 2.5 becomes 2
						// and 3.5 becomes 4.
						storeFloatResult.Value = Mathf.Round(floatVariable.Value);
					break;
					case (FloatRound.Operation.One):
						// Scales, rounds and scales back: with Two, 3.14159 becomes 314.159, then
						// 314, then 3.14.
						storeFloatResult.Value = Mathf.Round(floatVariable.Value * 10f) / 10f;
					break;
					case (FloatRound.Operation.Two):
						storeFloatResult.Value = Mathf.Round(floatVariable.Value * 100f) / 100f;
					break;
					case (FloatRound.Operation.Three):
						storeFloatResult.Value = Mathf.Round(floatVariable.Value * 1000f) / 1000f;
					break;
					case (FloatRound.Operation.Four):
						storeFloatResult.Value = Mathf.Round(floatVariable.Value * 10000f) / 10000f;
					break;
					default: break;
				}
			}
			
			if (storeStringResult != null)
			{
				switch (decimalPlaces)
				{
					case (FloatRound.Operation.None):						
						// The "F" format rounds and pads to the given number of places in the
						// current culture, so 3.1 with Two gives "3.10" and never strips trailing
						// zeros the way the float result does.
						this.storeStringResult.Value = floatVariable.Value.ToString("F" + (0));
					break;
					case (FloatRound.Operation.One):
						this.storeStringResult.Value = floatVariable.Value.ToString("F" + (1));
					break;
					case (FloatRound.Operation.Two):
						this.storeStringResult.Value = floatVariable.Value.ToString("F" + (2));
					break;
					case (FloatRound.Operation.Three):
						this.storeStringResult.Value = floatVariable.Value.ToString("F" + (3));
					break;
					case (FloatRound.Operation.Four):
						this.storeStringResult.Value = floatVariable.Value.ToString("F" + (4));
					break;
					default: break;
				}
			}
		}
	}
}
