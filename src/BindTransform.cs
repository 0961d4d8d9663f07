using UnityEngine;

public class BindTransform : MonoBehaviour {

    public Transform target;       //Привязываемый объект
    public Transform withBind;     //Объект к которому привязваем
    public Vector3 offset;         //Смещение относительно второго объекта

    public bool calculateOffsetOnStart = false; 

    // Use this for initialization
	void Start () {
        if (calculateOffsetOnStart)
        {
            offset = target.position - withBind.position;
        }
	}
	
	// Update is called once per frame
	void Update () {
        target.position = withBind.position + offset;
	}
}
