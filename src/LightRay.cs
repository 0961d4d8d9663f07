/*
 * Draws one straight ray segment. The constructor builds its own tinted copy of the material and a
 * new GameObject carrying a two-vertex LineRenderer. The setters move vertex 0 and vertex 1, and
 * DestroyRay removes both the GameObject and the material copy.
 */
using UnityEngine;

public class LightRay
{

    private GameObject lrContainer;
    private LineRenderer lr;

    private Material mat;

    public LightRay(Material baseMaterial, Color rayColor, float RayWidth = 0.2f)
    {
        mat = new Material(baseMaterial)
        {
            color = rayColor
        };

        // Also set under _TintColor for shaders that read that property instead of the main color.
        mat.SetColor("_TintColor", rayColor);

        lrContainer = new GameObject("lrContainer");
        lr = lrContainer.AddComponent<LineRenderer>();

        lr.SetVertexCount(2);

        lr.SetWidth(RayWidth, RayWidth);
        lr.material = mat;
        lr.enabled = true;
    }

    public void SetStartPos(Vector3 pos)
    {
        lr.SetPosition(0, pos);
    }

    public void SetEndPos(Vector3 pos)
    {
        lr.SetPosition(1, pos);
    }

    public void DestroyRay()
    {
        Object.Destroy(lrContainer);
        Object.Destroy(mat);
    }
}
