/*
 * Makes a grid sphere rise along its parent's up axis after a random delay of up to 0.5 seconds,
 * then replaces itself. Every exit path asks GenerateVolume to instantiate a fresh sphere in the
 * same cell and then destroys this object. Some spheres move back down first.
 */
using UnityEngine;
/// <summary>
/// Поведение
/// </summary>
public class Demo_08_13 : MonoBehaviour {

    public GenerateVolume p;

    int ix, iy, iz;

    Vector3 startPos;
    bool back;
    float start;
    Vector3 target;
    bool goingBack;
    Vector3 locPos;
    float speed = 0.8f;
    public float upCoeff = 2F;

    void Start()
    {
	locPos = transform.localPosition; 
	startPos = transform.localPosition;
    // Integer Random.Range excludes the upper bound, so it yields 1 to 6 and back is true with
    // chance 1/6.
    back = ( (1 ) == Random.Range (1, 7) ) ;
	start = Time.time + Random.Range ( 0.0f, 0.5f );
    }

    public void setPos(int x, int y, int z)
    {
        ix = x;
        iy = y;
        iz = z;
    }

    // Update is called once per frame
    void Update () {
	
	if ( Time.time >= start)
	{
	target = transform.position + transform.parent.up;
	
	float step = speed * Time.deltaTime;
		
		if (Vector3.Dot(transform.position - transform.parent.position, transform.parent.up)<0)
		{
		p.InstantiateSphere(ix, iy, iz );
		Destroy ( gameObject);
		}
		
		if ( Vector3.Dot(transform.position - transform.parent.position, transform.parent.up) <= upCoeff && !goingBack)
		{
        	transform.position = Vector3.MoveTowards(transform.position, target, step);
		}
		else
		{
			if ( back)
			{
			goingBack = true;
			
			startPos = transform.position -  transform.parent.up ;
			// With upCoeff 2, a returning sphere moves down until it is within about 0.67 of its
			// start and is then replaced.
			if (Vector3.Distance(locPos, transform.localPosition) >= upCoeff/3)
        	transform.position = Vector3.MoveTowards(transform.position, startPos , step);
			else
			{
		p.InstantiateSphere(ix, iy, iz );
		Destroy ( gameObject);
			}
			}
			else
			{
			p.InstantiateSphere(ix, iy, iz );
			Destroy ( gameObject);
			}
		}
		}
	}
}
