using UnityEngine;

public class L09_18_Map : MonoBehaviour {
	
	public float mapSize = 5;
	
    void OnDrawGizmos()
    {
               Gizmos.DrawWireCube(transform.position, Vector3.one * mapSize);
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
