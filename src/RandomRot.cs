using UnityEngine;

public class RandomRot : MonoBehaviour {
		
	// Use this for initialization
	void Start () 
    {
		Animation a = transform.GetComponentInChildren<Animation>();
		
		a["Take 001"].time = Random.Range ( 0f, a["Take 001"].length);
		transform.rotation = Quaternion.Euler(new Vector3 ( Random.Range ( 0f, 359f),Random.Range ( 0f, 359f), Random.Range ( 0f, 359f) ));   
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
