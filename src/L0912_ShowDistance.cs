/*
 * Draws a dimension line between StartPoint and EndPoint. Start clones the stick, double-arrow and
 * text templates once, and Update moves the clones every frame, pushing them out along the
 * negative forward axis of StartPoint's parent and writing the rounded distance.
 */
using UnityEngine;
using System.Globalization;

public class L0912_ShowDistance : MonoBehaviour
{
    public ArrowSetPosition StickOrigin;

    public ArrowSetPosition TwoSideArrowOrigin;

    public TextMesh TextWithShadowOrigin;


    public Transform StartPoint;

    public Transform EndPoint;



    public float Distance = 1f;

    public float Offset = 0.1f;

    public float ArrowsScale = 1f;

    public float DistanceScale = 1f;

    public float TextUpDistanceScale = 1f;




    // need setting for drawers

    private ArrowSetPosition stick1;

    private ArrowSetPosition stick2;

    private ArrowSetPosition twoSideArrow;

    private TextMesh textWithShadow;

    private float distanceBetweenPoints;



    void Start()
    {
        
        // Two stick clones mark the two ends; only the arrow clones get ArrowsScale, and the text
        // keeps its template scale.
        stick1 = Instantiate(StickOrigin) as ArrowSetPosition; // copies of the arrows and line

        stick2 = Instantiate(StickOrigin) as ArrowSetPosition;

        var localScale = new Vector3(ArrowsScale, ArrowsScale, ArrowsScale);

        twoSideArrow = Instantiate(TwoSideArrowOrigin) as ArrowSetPosition;
        
        textWithShadow = Instantiate(TextWithShadowOrigin) as TextMesh; // copies of the text

        stick1.transform.localScale = localScale; // scales the arrows and line

        stick2.transform.localScale = localScale;

        twoSideArrow.transform.localScale = localScale;
    }

   
    void Update()
    {
        var direction = -StartPoint.parent.forward; // direction where the object is directed

        var up = StartPoint.parent.up;

        // The scaled distance is rounded to three decimals: 1.23456 with scale 1 gives 1234.56,
        // which rounds to 1235, so 1.235.
        distanceBetweenPoints = Mathf.Round(Vector3.Distance(StartPoint.position, EndPoint.position) * DistanceScale * 1000) / 1000f; // distance between objects

        // Sticks reach Offset beyond the double arrow, which sits at Distance from the points.
        stick1.SetNewPosition(StartPoint.position, StartPoint.position + direction * (Distance + Offset)); // stick 1 and end Points

        stick2.SetNewPosition(EndPoint.position, EndPoint.position + direction * (Distance + Offset));

        twoSideArrow.SetNewPosition(StartPoint.position + direction * Distance, EndPoint.position + direction * Distance); // line with 2 arrows

        // Text sits at the midpoint, pushed out like the arrow and raised along the parent's up
        // axis.
        textWithShadow.transform.position = (StartPoint.position + EndPoint.position) / 2 + direction * Distance + up * TextUpDistanceScale; // distance value position

        // Invariant culture keeps a dot as the decimal separator on any system locale.
        textWithShadow.text = distanceBetweenPoints.ToString (CultureInfo.InvariantCulture); // distance value
    }

    /// <summary>
    /// Returns the value from the last Update, or 0 before the first one.
    /// </summary>
    public float GetDistance()
    {
        return distanceBetweenPoints;
    }
}
