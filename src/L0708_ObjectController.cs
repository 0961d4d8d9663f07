/*
 * Lets the user steer and reweigh a rigidbody, through public methods for other code or through
 * arrow keys and Space in Update. OnGUI shows its name, mass and the L0708_Floater volume. Turning
 * uses torque about the object's local up, and thrust pushes along its local forward.
 */
using UnityEngine;

public class L0708_ObjectController : MonoBehaviour {

	public float RotateFactor = 1;
	/// <summary>
	/// Added or removed every frame a key is held; at 60 frames per second, 0.1 per frame changes
	/// the mass by 6 per second.
	/// </summary>
	public float DifferenceMass = 0.1f;
	public float AccelerationFactor = 8;

	public void TurnRight(float factor = 1f)
	{
		rigidbody.AddTorque(transform.rotation * Vector3.up * RotateFactor * factor);
	}
	public void TurnLeft(float factor = 1f)
	{
		rigidbody.AddTorque(transform.rotation * Vector3.up * -RotateFactor * factor);
	}
	public void Forward(float factor = 1f)
	{
		rigidbody.AddForce(transform.rotation * Vector3.forward * AccelerationFactor * factor, ForceMode.Force);
	}
	public void Back(float factor = 1f)
	{
		rigidbody.AddForce(-(transform.rotation * Vector3.forward) * AccelerationFactor * factor, ForceMode.Force);
	}
	/// <summary>
	/// Unlike the Up Arrow path, this method has no lower bound check.
	/// </summary>
	public void ChangeMass(float value){
		rigidbody.mass += value;
	}
	
	void Update () {
		// Вращаем объект вправо
        if (Input.GetKey(KeyCode.RightArrow))
        {
			rigidbody.AddTorque(transform.rotation * Vector3.up * RotateFactor);
        }
		// Вращаем объект влево
        if (Input.GetKey(KeyCode.LeftArrow))
        {
			rigidbody.AddTorque(transform.rotation * Vector3.up * -RotateFactor);
        }
		// Увеличиваем массу
        if (Input.GetKey(KeyCode.DownArrow))
        {
			// Reads the same Rigidbody as the rigidbody property, so this simply adds
			// DifferenceMass.
			rigidbody.mass = gameObject.GetComponent<Rigidbody>().mass + DifferenceMass;
        }
		// Уменьшаем массу (если она еще не нулевая)
        if (Input.GetKey(KeyCode.UpArrow)&&rigidbody.mass-DifferenceMass>0.019)
        {
			rigidbody.mass = rigidbody.mass - DifferenceMass;
        }
		// Добавляем силу вперед
        if (Input.GetKey(KeyCode.Space))
        {
			rigidbody.AddForce(transform.rotation * Vector3.forward * AccelerationFactor, ForceMode.Force);
        }
	}
    void OnGUI()
    {
        // The panel is 250 by 400 pixels, anchored to the bottom-left corner of the screen.
        GUILayout.BeginArea(new Rect(0, Screen.height - 400, 250, 400));
        GUILayout.Label("Объект:"+gameObject.name);
        GUILayout.BeginHorizontal();
        GUILayout.Label("Масса:");
        GUILayout.Label(rigidbody.mass.ToString());
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.Label("Объем:");
        // Needs an L0708_Floater on the same object; otherwise this throws on every GUI pass.
        GUILayout.Label(gameObject.GetComponent<L0708_Floater>().Volume.ToString());
        GUILayout.EndHorizontal();
        GUILayout.EndArea();
    }
}
