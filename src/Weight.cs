/*
 * Spawns one kinematic copy of SpawnObjectPrefab as a child and shows Mass and a spawn counter in
 * two floating TextMesh labels. It also takes on the copy's collider. AddWeight and RemoveWeight
 * hand the copy's Rigidbody to callbacks set from outside and keep the counter in step. The
 * counter label is made in Start, so SpawnCount can't be set before Start runs.
 */
using UnityEngine;
using System;

public class Weight : MonoBehaviour {
  public TextMesh SpawnCountOutPrefab;
  public TextMesh WeightOutpPrefab;
  public GameObject SpawnObjectPrefab;
  public Rigidbody SpawnObjectInstance;
  TextMesh spawnCountOutInstance;
  TextMesh weightOutInstance;
  public float Mass = 0.1f;
  int spawnCount;
  public string IdName = "idWeight";
  
  public Action<Rigidbody> AddWeightCallBack;
  /// <summary>
  /// Returns whether a body was removed; the count drops only on true.
  /// </summary>
  public Func<Rigidbody, bool> RemoveWeightCallBack;

  public int SpawnCount
  {
    get
    {
      return spawnCount;
    }
    private set
    {
      spawnCount = value;
      // Every change refreshes the on-screen count.
      spawnCountOutInstance.text = spawnCount.ToString();
    }
  }

  public void ClearSpawnCount()
  {
    SpawnCount = 0;
  }

  public void AddWeight()
  {
    AddWeightCallBack(SpawnObjectInstance);
    SpawnCount++;
  }

  public void RemoveWeight()
  {
    if(RemoveWeightCallBack(SpawnObjectInstance))
      SpawnCount--;
  }

	void Start () {
    spawnCountOutInstance = (Instantiate(SpawnCountOutPrefab.gameObject, transform.position + Vector3.up * 0.5f, transform.rotation) as GameObject).GetComponent<TextMesh>();
    spawnCountOutInstance.transform.parent = transform;
    weightOutInstance = (Instantiate(WeightOutpPrefab.gameObject, transform.position + Vector3.up * 0.7f, transform.rotation) as GameObject).GetComponent<TextMesh>();
    weightOutInstance.transform.parent = transform;
    weightOutInstance.text = Mass.ToString();
    var obj = Instantiate(SpawnObjectPrefab, transform.position, transform.rotation) as GameObject;
	  var objCollider = obj.GetComponent<Collider>();
    obj.transform.parent = transform;
    obj.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
    // Prefabs without a Rigidbody get one, so SpawnObjectInstance is never null after Start.
    if(obj.rigidbody == null)
    {
      Debug.Log("adding rigidbody");
	    obj.AddComponent<Rigidbody>();
    }
    SpawnObjectInstance = obj.rigidbody;
    SpawnObjectInstance.useGravity = true;
    SpawnObjectInstance.mass = Mass;
    // Kinematic keeps the spawned body still despite useGravity, until something clears
    // isKinematic.
    SpawnObjectInstance.isKinematic = true;

    // COLLIDER
    Destroy(GetComponent<Collider>());
    // CopyComponent copies only public fields, while collider shapes sit in properties. So each
    // common collider type has its shape copied by hand below, and any other collider type keeps a
    // default shape.
    var copy = Utils.CopyComponent(obj.GetComponent<Collider>(), gameObject);
    var type = obj.GetComponent<Collider>().GetType();
    if (type == typeof(MeshCollider)) {
      MeshCollider copyCol = (MeshCollider)copy;
      MeshCollider objCol = obj.GetComponent<MeshCollider>();
      copyCol.sharedMesh = objCol.sharedMesh;
      copyCol.convex = objCol.convex;
    }
    if (type == typeof(BoxCollider)) {
      BoxCollider copyCol = (BoxCollider)copy;
      BoxCollider objCol = obj.GetComponent<BoxCollider>();
      copyCol.center = objCol.center;
      copyCol.size = objCol.size;
    }
    if (type == typeof(SphereCollider)) {
      SphereCollider copyCol = (SphereCollider)copy;
      SphereCollider objCol = obj.GetComponent<SphereCollider>();
      copyCol.center = objCol.center;
      copyCol.radius = objCol.radius;
    }
    if (type == typeof(CapsuleCollider)) {
      CapsuleCollider copyCol = (CapsuleCollider)copy;
      CapsuleCollider objCol = obj.GetComponent<CapsuleCollider>();
      copyCol.center = objCol.center;
      copyCol.radius = objCol.radius;
      copyCol.height = objCol.height;
      copyCol.direction = objCol.direction;
    }

    SpawnCount = 0;
  }

  private void OnDisable() {
    ClearSpawnCount();
  }
}
