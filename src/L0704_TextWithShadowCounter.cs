/*
 * Counts a text mesh and its shadow copy up from zero to a target over TimeToCalculate seconds,
 * keeping both texts identical. SetCount ends on the number itself; SetTextWithCounting counts to
 * maxVal and then shows the given text. Both share startTime and targetCount, so starting one
 * while another runs changes the values the running coroutine reads.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;

[RequireComponent(typeof(TextMesh))]
public class L0704_TextWithShadowCounter : MonoBehaviour {
	
	public TextMesh Shadow;
	
	private TextMesh textMesh;
	
	public float TimeToCalculate = 3;
	
	private float startTime = 0;
	
	private float targetCount = 0;
	
	private string targetText;
	
	// Use this for initialization
	void Start ()  {
		textMesh = GetComponent<TextMesh>();
		SetCount(0);
	}
	
	public void SetCount(float count)
	{
		startTime = Time.time;
		targetCount = count;
		StartCoroutine(UpdateCount());
	}
	
	public void SetTextWithCounting(float maxVal, string text)
	{
		startTime = Time.time;
		targetCount = maxVal;
		targetText = text;
		StartCoroutine(UpdateText());	
	}
	
	IEnumerator UpdateCount()
	{
		while(Time.time < startTime + TimeToCalculate)
		{
			float curCount = 0;
			float ratio = (Time.time - startTime) / TimeToCalculate;
			// The fourth root makes the count rise fast, then slow; e.g. with TimeToCalculate 3
			// and target 100, after 0.1875 s the ratio 0.0625 becomes 0.5 and 50 is shown.
			ratio = Mathf.Sqrt(Mathf.Sqrt(ratio));
			curCount = Mathf.Round(ratio * targetCount);
			
			// Invariant culture keeps a dot as the decimal separator whatever the system locale.
			textMesh.text = curCount.ToString(CultureInfo.InvariantCulture);
			Shadow.text = curCount.ToString(CultureInfo.InvariantCulture);
			yield return null;
		}
		
		// Set after the loop so the final value is exact, since the last frame may stop short of
		// ratio 1.
		textMesh.text = targetCount.ToString(CultureInfo.InvariantCulture);
		Shadow.text = targetCount.ToString(CultureInfo.InvariantCulture);
	}
	
	IEnumerator UpdateText()
	{
		while(Time.time < startTime + TimeToCalculate)
		{
			float curCount = 0;
			float ratio = (Time.time - startTime) / TimeToCalculate;
			ratio = Mathf.Sqrt(Mathf.Sqrt(ratio));
			curCount = Mathf.Round(ratio * targetCount);
			
			
			textMesh.text = curCount.ToString(CultureInfo.InvariantCulture);
			Shadow.text = curCount.ToString(CultureInfo.InvariantCulture);
			yield return null;
		}
		
		textMesh.text = targetText;
		Shadow.text = targetText;
	}
}
