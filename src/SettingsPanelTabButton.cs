/*
 * Sizes a row of tab buttons whenever tabWidth differs from the last value handled, in the editor
 * as well as at run time. It splits the width left after the labels evenly into UIStretch border
 * padding, fits child colliders to their sprites, and repositions the table.
 */
using UnityEngine;
using System.Linq;

[ExecuteInEditMode]
public class SettingsPanelTabButton : MonoBehaviour {
    public UITable table;
    public int tabWidth = 200;

    /// <summary>
    /// Starting at 0 makes the first Update recalculate for the default width of 200.
    /// </summary>
    int oldTabWidth = 0;

    void Start () {}

    // Update is called once per frame
    void Update () {
        if(oldTabWidth != (tabWidth)) {
            Recalculate();
            oldTabWidth = tabWidth;
        }
    }
    void Recalculate() {
        int labelsSummWidth = 0;
        UILabel[] labels = GetComponentsInChildren<UILabel>();
        BoxCollider[] backSpriteColliders = GetComponentsInChildren<BoxCollider>();
        UISprite[] sprites = GetComponentsInChildren<UISprite>();
        UIStretch[] stretches = GetComponentsInChildren<UIStretch>();

        foreach(int labelWidth in labels.Select(
            new System.Func<UILabel, int>(
                (UILabel x) => {
                return x.width;
                }
        ))){
            labelsSummWidth += labelWidth;
        }

        // If the labels are wider than the tab, an error is logged and the layout is left
        // unchanged.
        if(tabWidth < labelsSummWidth) {
            Debug.LogError("Tab's width is too much short");
            return;
        }

        int remainingWritingSpace = tabWidth - labelsSummWidth;
        // Example: tabWidth 200 with labels 60 and 40 leaves 100, or 50 per label; with padding.x
        // 4 the result is 50 - 0.5 - 4 = 45.5, applied as -45.5 border padding.
        float stretchValue = ((float)remainingWritingSpace / labels.Length)   - 0.5f - table.padding.x;
        foreach(UIStretch stretch in stretches) {
            stretch.borderPadding = new Vector2(-stretchValue, 0f );
        }

        // Sprites and colliders are paired by their index in the child lists.
        for(int i = 0; i < sprites.Length; i++) {
            UISprite backSprite = sprites[i];
            BoxCollider backSpriteCollider = backSpriteColliders[i];
            backSpriteCollider.size = new Vector3(backSprite.width, backSprite.height, 0);
        }

        table.Reposition();
    }
}
