/*
 * Simulates buoyancy each physics step for an object in the aquarium. It adds an upward force,
 * linear and angular drag, and a torque that turns the object upright, and places the gravity and
 * buoyant-force arrows. Above the water level nothing is applied and both arrows are hidden.
 */
using UnityEngine;

public class L0708_Floater : MonoBehaviour
{
    public GameObject WaterLevel;
    private float waterLevel;
    public float StartMass;

	public float massStep = 0.01f;
    public float ObjectHeight = 0.02f;
    public float LiquidDensity = 1.0f;
    public float Volume = 100;
    public float MoveViscosity = 2.0f;
    public float RotateViscosity = 0.01f;
    public float AlignmentFactor = 20f;
    public float ArrowsScaleFactor = 1f / 1000;

	public int buttonWidth = 116; // Ширина кнопки
	public int buttonHeight = 20; // Высота кнопки
	public int horSpace = 10; // Горизонтальное расстояние (для красоты)
	public int vertSpace = 10; // Вертикальное расстояние (для красоты)
	public int menuWidht = 116; // Ширина меню в целом
	public int menuHeight = 110; // Высота меню в целом

    public ArrowSetPosition GravityForce;
    public ArrowSetPosition ArchimForce;

    void Start()
    {
        // The water level is sampled once. It is compared with this object's local y, so both must
        // be measured in the same parent space, which StartMeasure sets up by parenting the object
        // to the aquarium.
        waterLevel = WaterLevel.transform.localPosition.y;
        StartMass = rigidbody.mass;
        GravityForce.gameObject.SetActive(false);
        ArchimForce.gameObject.SetActive(false);
    }

    void FixedUpdate()
    {
        if (gameObject.transform.localPosition.y >= waterLevel)
        {
            GravityForce.gameObject.SetActive(false);
            ArchimForce.gameObject.SetActive(false);
            return;
        }
        GravityForce.gameObject.SetActive(true);
        ArchimForce.gameObject.SetActive(true);

        // Partly submerged, the force scales with depth. With defaults (gravity 9.81, density 1,
        // Volume 100, ObjectHeight 0.02), a depth of 0.01 gives factor 0.5 and an upward force of
        // 490.5.
        if (waterLevel - gameObject.transform.localPosition.y < ObjectHeight)
        {
            rigidbody.AddForce(-Physics.gravity * LiquidDensity * Volume * (waterLevel - gameObject.transform.localPosition.y) / ObjectHeight);
            // The arrow length is the force times ArrowsScaleFactor, so a force of 981 draws an
            // arrow 0.981 units long.
            ArchimForce.SetNewPosition(transform.position, transform.position - Physics.gravity * LiquidDensity * Volume * (waterLevel - gameObject.transform.localPosition.y) / ObjectHeight * ArrowsScaleFactor);
        }
        else
        {
            // Once deeper than ObjectHeight, the full force is applied; with the defaults it is
            // 981 upward.
            rigidbody.AddForce(-Physics.gravity * LiquidDensity * Volume);
            ArchimForce.SetNewPosition(transform.position, transform.position - Physics.gravity * LiquidDensity * Volume * ArrowsScaleFactor);
        }

        // Uses the current mass, so mass changes from the keys show in the arrow on the next step.
        GravityForce.SetNewPosition(transform.position, transform.position + Physics.gravity * rigidbody.mass * ArrowsScaleFactor);
        rigidbody.AddForce(-rigidbody.velocity * MoveViscosity, ForceMode.Force);
        rigidbody.AddTorque(-rigidbody.angularVelocity * RotateViscosity, ForceMode.Force);

        // The cross product of the object's up and the parent's up is zero when they are aligned
        // and grows with tilt, pushing the object back upright. A missing parent throws here.
        Vector3 dir = transform.parent.rotation * Vector3.up;
        Vector3 cross = Vector3.Cross(transform.rotation * Vector3.up, dir);
        rigidbody.AddTorque(cross * AlignmentFactor);

        Debug.DrawRay(transform.position, cross);
    }
}
