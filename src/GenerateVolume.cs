/*
 * Fills a width by height by depth grid under this transform with copies of obj. Every rate
 * seconds it gives random spheres the rising Demo_08_13 behaviour. temp, read from the slider each
 * frame, sets the odds. Demo_08_13 calls InstantiateSphere to refill its cell before destroying
 * itself.
 */
using UnityEngine;

public class GenerateVolume : MonoBehaviour 
{
	public Slider slider;
	
    public Vector2 offset = new Vector2(0,0);
    float activateTime;
	
    public GameObject obj;
	
	public float heightFly = 2f;
	
	GameObject[,,] spheres;
	
    public int temp = 16;
    public int width = 10;
    public int height = 4;
    public int depht = 10;
	
	float rate = 0.5f;
	// Use this for initialization
	/// <summary>
	/// Start is called just before any of the
	/// Update methods is called the first time.
	/// </summary>
	void Start () 
    {
        activateTime = Time.time + rate;
		spheres = new GameObject[width, height, depht];
		
		for (int x = 0; x < width; x++)
		for (int y = 0; y < height; y++)
		for (int z = 0; z < depht; z++)
		{
			spheres [x, y, z] = Instantiate ( obj ) as GameObject;
			spheres[x, y, z].transform.parent = transform;		
			spheres [x, y, z].transform.localPosition = new Vector3 ( x + offset.x, y, z + offset.y);
			
		}
		
	}
	
	// Update is called once per frame
	void Update () {
	
		temp = ( int) slider.value ;
	
	// Held Up lowers the slider while temp exceeds 8, raising the odds; held Down raises it while
	// temp is below 60. Both repeat every frame.
	if (Input.GetKey(KeyCode.UpArrow) && temp > 8)
		slider.value --;
		
	    if (Input.GetKey(KeyCode.DownArrow)&& temp < 60)
		slider.value++;
		
	if (Time.time >= activateTime )
	{
	        Tick();
            activateTime = Time.time + rate;
	}
	
	}
	
	void Tick ()
    {
		for (int x = 0; x < width; x++)
        for (int y = 0; y < height; y++)
        for (int z = 0; z < depht; z++)
		{
            if ( spheres[x, y, z].GetComponent<Demo_08_13>() == null)
            {
                // Random.Range(0, temp) hits 1 with chance 1/temp, so temp 16 gives 1/16 per tick;
                // temp 1 or less never matches.
                if (Random.Range(0, temp) == 1)
                {
                    spheres[x, y, z].AddComponent<Demo_08_13>();
					spheres[x, y, z].transform.GetComponent<Demo_08_13>().p = this;
                    spheres[x, y, z].GetComponent<Demo_08_13>().setPos(x, y, z);
                    // heightFly is copied when the behaviour is added, so later changes affect
                    // only spheres picked afterwards.
                    spheres[x,y,z].GetComponent<Demo_08_13>().upCoeff = heightFly;
                }
            }
            
        }

    }
	
	
	public void InstantiateSphere(int x, int y, int z)
	{
	 spheres [x, y, z] = Instantiate ( obj ) as GameObject;
	 spheres[x, y, z].transform.parent = transform;		
	 spheres [x, y, z].transform.localPosition = new Vector3 ( x + offset.x, y, z + offset.y);
	}
}
