/*
 * At start, gives the renderer a new material built from the shader and tinted with color.
 */
using UnityEngine;

public class NewMaterialFont : MonoBehaviour {
    public Shader shader;
    public Texture texture;
    public Color color;
    // Use this for initialization
    void Start () {
        renderer.material = new Material (shader);
        renderer.material.color = color;
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
