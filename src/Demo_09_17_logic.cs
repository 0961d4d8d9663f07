/*
 * Cycles a demo through a set of textures and matching localized captions. Start looks up each
 * caption ID through StringInitializator, shows the caption at actIndx, sets both tint colors to
 * black and puts the current texture on the lighting and deskLight materials. StartScene turns the
 * lights on and then advances, while NextStage only advances. Both advance through switchText and
 * then refresh the caption for the new index.
 */
using UnityEngine;
using System.Collections.Generic;

public class Demo_09_17_logic : Demo
{
    public Texture2D[] inDemoTexture;
    public string[] materialInBoxID;
    public TextMesh output;
    private List<string> materialInBox = new List<string>();
    private int actIndx;
    public Material lighting;
    public Material deskLight;
    public Material lightMaterial;
    public Material lightInMtl;
    private Color baseColor;

    private void Start()
    {
        foreach (string id in materialInBoxID)
            materialInBox.Add(MonoSingleton<StringInitializator>.instance.GetStringById(id).Value);
        // Captions and textures share actIndx, so materialInBoxID needs an entry for every index
        // the texture array can reach.
        output.text = materialInBox[actIndx];
        baseColor = lightMaterial.GetColor("_TintColor");
        lightInMtl.SetColor("_TintColor", Color.black);
        baseColor = new Color(1f, 1f, 1f, 1f);
        lightMaterial.SetColor("_TintColor", Color.black);
        lighting.SetTexture("_MainTex", inDemoTexture[actIndx]);
        deskLight.SetTexture("_MainTex", inDemoTexture[actIndx]);
    }

    private void switchText()
    {
        if (actIndx < (inDemoTexture.Length - 1))
        {
            actIndx++;
            lighting.SetTexture("_MainTex", inDemoTexture[actIndx]);
            deskLight.SetTexture("_MainTex", inDemoTexture[actIndx]);
        }
        else
        {
            // After the last texture the index goes back to 1. With three textures the sequence is
            // 0, 1, 2, 1, 2.
            actIndx = 1;
            lighting.SetTexture("_MainTex", inDemoTexture[actIndx]);
            deskLight.SetTexture("_MainTex", inDemoTexture[actIndx]);
        }
    }

    public void TurnLight()
    {
        lightMaterial.SetColor("_TintColor", baseColor);
    }

    public void StartScene()
    {
        lightInMtl.SetColor("_TintColor", Color.white);
        TurnLight();
        switchText();
        output.text = materialInBox[actIndx];
    }

    public void NextStage()
    {
        switchText();
        output.text = materialInBox[actIndx];
    }
}
