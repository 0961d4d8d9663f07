// Stand-in for the TubeRenderer script (a tube mesh drawn through a list of points): it holds its
// control points and its cross-section count as the scene and its callers set them; nothing is drawn.
using System;
using UnityEngine;

[Serializable]
public class TubeVertex
{
    public Vector3 point = Vector3.zero;
}

public class TubeRenderer : MonoBehaviour
{
    public TubeVertex[] vertices = new TubeVertex[0];
    public int crossSegments = 3;
}
