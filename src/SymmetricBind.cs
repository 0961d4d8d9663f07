/*
 * Each frame mirrors Target through SymmetryPoint. With the point at the origin and the target at
 * (1,2,0), this object goes to (-1,-2,0).
 */
using UnityEngine;

public class SymmetricBind : MonoBehaviour {
  public Transform SymmetryPoint;
  public Transform Target;

	void Start () {
    
	}


  // Update is called once per frame
  void Update() {
    var delta = Target.position - SymmetryPoint.position;
    transform.position = SymmetryPoint.position - delta;
  }
}
