using UnityEngine;
using System;

///<summary> Варианты движения шариков
/// </summary>
[RequireComponent ( typeof( Rigidbody ) )]
public class Demo_rndmDir_movement : MonoBehaviour {

	public float temperature = 10f;
	
	void Awake ()
    {
		gameObject.rigidbody.velocity = Vector3.zero;//нулевая скорость
                                                     // нулевая угловая скорость
		gameObject.rigidbody.angularVelocity = Vector3.zero;
		gameObject.rigidbody.angularDrag = 0;
		transform.rotation = Quaternion.Euler(UnityEngine.Random.Range(-360f, 360f), UnityEngine.Random.Range(-360f, 360f), UnityEngine.Random.Range(-360f, 360f));

        //Создаем случайное направление для шариков
	}
	
	void Start ()
    {
		
	}
	

	void Update () 
    {
		Move();
	}
	
	void Move ()
	{
        float angle = UnityEngine.Random.Range(0, (float)(2 * Math.PI));//случайный угол
        float x = Mathf.Pow(Mathf.Cos(angle), 2);//переводим в декартову систему
        float y = Mathf.Sin(angle);
        float z = Mathf.Cos(angle) * Mathf.Sin(angle);
		gameObject.rigidbody.AddRelativeForce(new Vector3 (x,y,z)*temperature,ForceMode.Force);
	}
	
}
