/*
 * Serves as the base for every table cell, holding the shared sizing and formula logic, and checks
 * each frame for changes to its size and formula fields. When the size changes, it resizes the
 * background sprite. When the formula changes, it replaces every brace token such as "{2,3}" with
 * the value the parent Table returns for those numbers, evaluates the text with MathParser and
 * writes the result through SetValue. The cells named in the formula get this cell's delegate
 * added to their valueChange, so any later ValueChange in one of them makes this cell recalculate.
 * CustomStart must run before a formula is processed, because it creates that delegate. Subclasses
 * supply the real storage by overriding GetValue and SetValue.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;

public class TableComponentParent : MonoBehaviour {

	/// <summary>
	/// Matches a brace pair holding two comma-separated digit runs, as in "{12,3}". Either run may
	/// be empty, so "{,}" also matches and then yields fewer than two numbers in GetIndexes.
	/// </summary>
	private const string CELL_PATTERN = "\\{[0-9]*,[0-9]*\\}";
	public const int STANDART_HEIGHT = 30;
	public const int STANDART_WIDTH = 120;
	public const int STANDART_HEIGHT_2X = 45;
	public const int STANDART_HEIGHT_3X = 60;

	/// <summary>
	/// One delegate instance is reused for both += and -=, so unsubscribing removes exactly the
	/// handler that was added.
	/// </summary>
	private Action subscribeValueChange;
	/// <summary>
	/// Stays null until a formula first resolves at least one existing cell.
	/// </summary>
	private List<TableComponentParent> subscribedCells;

	public UIWidget widget;
	public UISprite back;

	public string formula = string.Empty;
	/// <summary>
	/// Both fields start empty, so nothing is processed until formula holds text that differs from
	/// the last processed value.
	/// </summary>
	private string oldFormula = string.Empty;

	public Action valueChange = () => { };

	public SIZE size = SIZE.Single;
	/// <summary>
	/// Starts at Single, so a component that stays Single never runs SizeChange.
	/// </summary>
	private SIZE sizeChange = SIZE.Single;

	private void Start()
	{
		CustomStart();
	}

	private void Update()
	{
		CustomUpdate();
	}

	protected virtual void CustomUpdate()
	{
		if (sizeChange != size)
		{
			sizeChange = size;
			SizeChange();
		}
		if (oldFormula != formula)
		{
			// oldFormula is updated only after processing, so the formula is compared against the
			// last text that was actually handled.
			FormulaChange();
			oldFormula = formula;
		}
	}

	private void FormulaChange()
	{
		string convertedFormula;
		// Passing true rebuilds the subscriptions. The converted text is only logged here, because
		// CalculateNewValueByFormula converts the formula again without touching the
		// subscriptions.
		FormulaConvert(out convertedFormula, true);
		Debug.Log("FormulaChange : formula = " + formula + " ; convertedFormula = " + convertedFormula);
		CalculateNewValueByFormula();
	}

	/// <summary>
	/// Returns false with an empty string when no token matches. Otherwise, for example,
	/// "{1,2}+{1,3}" with cell values 5 and 7 becomes "5+7".
	/// </summary>
	private bool FormulaConvert(out string convertedFormula, bool withChange)
	{
		Regex regex = new Regex(CELL_PATTERN);
		if (regex.IsMatch(formula))
		{
			List<TableComponentParent> formulaCells = new List<TableComponentParent>();
			MatchCollection matches = regex.Matches(formula);
			int[][] indexes = GetIndexes(matches);
			Table table = GetTable();
			convertedFormula = formula;
			for (int i = 0; i < indexes.Length; i++)
			{
				int[] coord = indexes[i];
				string cellValue = table.GetValueFromCellByCoord(coord);
				// Replace swaps every occurrence of the token text. A token that appears twice is
				// therefore filled on the first pass, and the later pass finds nothing left to
				// replace.
				convertedFormula = convertedFormula.Replace(matches[i].ToString(), cellValue);
				TableComponentParent cell;
				if (withChange && table.GetCellByCoord(coord, out cell))
				{
					formulaCells.Add(cell);
				}
			}
			// If no referenced cell was found, the previous subscriptions are left in place.
			if (formulaCells.Count > 0)
			{
				Debug.Log("Exist new DescribesCell " + formulaCells.Count.ToString());
				if (subscribedCells != null)
				{
					// Unsubscribing before the list is replaced stops cells that are no longer
					// referenced from triggering a recalculation.
					UnSubscribeToFormulaCell(subscribedCells);
				}
				subscribedCells = formulaCells;
				SubscribeToFormulaCell(subscribedCells);
			}
			return true;
		}
		Debug.Log("Not match " + CELL_PATTERN + " " + formula);
		convertedFormula = string.Empty;
		return false;
	}

	private void SubscribeToFormulaCell(List<TableComponentParent> mCells)
	{
		foreach (TableComponentParent cell in mCells)
		{
			cell.valueChange += subscribeValueChange;
		}
	}

	private void UnSubscribeToFormulaCell(List<TableComponentParent> mCells)
	{
		foreach (TableComponentParent cell in mCells)
		{
			cell.valueChange -= subscribeValueChange;
		}
	}

	private void SubscribedValueChange()
	{
		CalculateNewValueByFormula();
	}

	/// <summary>
	/// Splitting "{12,3}" on braces and the comma gives "", "12", "3" and "". The empty parts fail
	/// TryParse and are dropped, so the result is [12,3].
	/// </summary>
	private int[][] GetIndexes(MatchCollection matchCollect)
	{
		List<int[]> indexes = new List<int[]>();
		foreach (Match match in matchCollect)
		{
			string text = match.ToString();
			string[] parts = text.Split(new char[] { '{', '}', ',' });
			List<int> coord = new List<int>();
			foreach (string part in parts)
			{
				int number;
				if (int.TryParse(part, out number))
				{
					coord.Add(number);
				}
			}
			indexes.Add(coord.ToArray());
		}
		return indexes.ToArray();
	}

	protected virtual void CustomStart()
	{
		// A subclass override of CustomStart must call base, or a null handler would be
		// subscribed.
		subscribeValueChange = () => SubscribedValueChange();
	}

	public virtual int GetWidth()
	{
		return widget.width;
	}

	public virtual int GetHeight()
	{
		return widget.height;
	}

	/// <summary>
	/// Single sets the height to 30, Double to 45 and Triple to 60. Only the back sprite changes,
	/// not the widget, so GetHeight is unaffected.
	/// </summary>
	protected virtual void SizeChange()
	{
		if (size == SIZE.Single)
		{
			back.height = STANDART_HEIGHT;
		}
		if (size == SIZE.Double)
		{
			back.height = STANDART_HEIGHT_2X;
		}
		if (size == SIZE.Triple)
		{
			back.height = STANDART_HEIGHT_3X;
		}
	}

	public virtual string GetValue()
	{
		return string.Empty;
	}

	public virtual bool SetValue(string mValue)
	{
		return false;
	}

	/// <summary>
	/// valueChange starts as an empty lambda, so invoking it works with no subscribers.
	/// </summary>
	protected virtual void ValueChange()
	{
		valueChange();
	}

	/// <summary>
	/// Returns an empty string on every path, so the result is delivered only through SetValue. The
	/// value is formatted with the invariant culture and up to five decimals, so 2/3 becomes
	/// "0.66667".
	/// </summary>
	protected virtual string CalculateNewValueByFormula()
	{
		MathFunctions.MathParser parser = new MathFunctions.MathParser();
		string convertedFormula;
		// A formula with no cell token leaves the value untouched.
		if (FormulaConvert(out convertedFormula, false))
		{
			decimal result;
			try
			{
				result = parser.Calculate(convertedFormula);
			}
			catch (Exception)
			{
				// An empty cell or a zero divisor: the formula has no value yet.
				SetValue(string.Empty);
				return string.Empty;
			}
			Debug.Log("ConvertedFormula = " + convertedFormula + " ; result = " + result.ToString());
			SetValue(result.ToString("0.#####", System.Globalization.CultureInfo.InvariantCulture));
		}
		return string.Empty;
	}

	/// <summary>
	/// Climbs four parents in turn: row, row table, row container, then the object that holds the
	/// Table. The cell must sit exactly at that depth.
	/// </summary>
	private Table GetTable()
	{
		GameObject row = transform.parent.gameObject;
		GameObject rowTable = row.transform.parent.gameObject;
		GameObject rowContainer = rowTable.transform.parent.gameObject;
		GameObject tableObject = rowContainer.transform.parent.gameObject;
		return tableObject.GetComponent<Table>();
	}

	public interface Checkable
	{
		bool Check(bool withColorChange);
		void RevertToRightValue();
		bool SetRightValue(string mValue);
	}

	/// <summary>
	/// The numeric values 1 to 3 double as line counts in TableRow and TableLabel.
	/// </summary>
	public enum SIZE
	{
		Single = 1,
		Double = 2,
		Triple = 3,
	}

	public interface TableCell
	{
		NewModelData.ModelItemParent GetModelItemParent();
	}
}
