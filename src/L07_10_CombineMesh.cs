/*
 * Merges the meshes of all child MeshFilters into one new mesh on this object's own MeshFilter.
 * This happens at Start, and again in edit mode whenever ReCreate is ticked.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
[ExecuteInEditMode]
public class L07_10_CombineMesh : MonoBehaviour {
    public bool ReCreate;

	void Start () {
        CreateMesh();
	}

    [ExecuteInEditMode]
	void Update () {
        if (ReCreate)
        {
            CreateMesh();
            // Reset so each tick of the flag rebuilds only once.
            ReCreate = false;
        }
	}

    [ExecuteInEditMode]
    public void CreateMesh()
    {
        // The result includes this object's own MeshFilter, so the loop deactivates this object
        // too. The final step turns it back on.
        MeshFilter[] meshFilters = GetComponentsInChildren<MeshFilter>();
        CombineInstance[] combine = new CombineInstance[meshFilters.Length];
        for (int i = 0; i < meshFilters.Length; i++)
        {
            combine[i].mesh = meshFilters[i].sharedMesh;
            combine[i].transform = transform.worldToLocalMatrix * meshFilters[i].transform.localToWorldMatrix;
            meshFilters[i].gameObject.active = false;
        }
        transform.GetComponent<MeshFilter>().mesh = new Mesh();
        transform.GetComponent<MeshFilter>().mesh.CombineMeshes(combine);
        transform.gameObject.active = true;
    }
}
