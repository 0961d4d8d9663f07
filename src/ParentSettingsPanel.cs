/*
 * Base component for one tab of the settings window: subclasses override LoadSettings, Apply and
 * Cancel, and set or clear a single dirty flag through Change and UnChange, which IsChanged
 * reports to the owning window. Each Add helper creates its control from a prefab under Resources
 * only when the passed reference is null, and writes the new instance back through the ref
 * parameter. It then reparents the control into the given UIPanel, places it, swaps its change
 * callback and feeds it initial values. Repeated reloads therefore reuse the same control, and the
 * enable flag dims the whole panel and switches the control's colliders.
 */
using UnityEngine;
using System.Linq;


public class ParentSettingsPanel : MonoBehaviour {
    /// <summary>
    /// By default a panel loads nothing, reports Nothing from Apply, and has nothing to revert on
    /// Cancel.
    /// </summary>
    public virtual void LoadSettings() {}
    public virtual ApplyType Apply() {return ApplyType.Nothing;}
    public virtual void Cancel() {}

    /// <summary>
    /// Dirty flag for the panel: Change sets it and UnChange clears it, and neither method stores
    /// or uses its message argument.
    /// </summary>
    private bool isChanged = false;
    protected void Change(string message = "") {
        isChanged = true;
    }
    protected void UnChange(string message = "") {
        isChanged = false;
    }
    public virtual bool IsChanged() {
        return isChanged;
    }

    /// <summary>
    /// Because targetChoicer is passed by ref, a control created here is stored in the caller's
    /// field and reused on the next call. If the prefab has no DropChoicer component the reference
    /// stays null, and only the panel alpha is set.
    /// </summary>
    protected void AddDropChoicer(UIPanel parentPanel,
        int x, int y, string[] values, string initValue,
        System.Action onChangeEvent, ref DropChoicer targetChoicer, bool enable = true) {
        if(targetChoicer == null) {
            GameObject newChoicer = Instantiate(Resources.Load("GUIPrefabs/DropChoicer")) as GameObject;
            targetChoicer = newChoicer.GetComponent<DropChoicer>();
        }

        if(targetChoicer != null) {
            // Replacing the delegate with an empty one drops any callback attached by an earlier
            // call, so reloads do not stack handlers. The new callback is attached only after
            // Init, so whatever Init does runs with the empty delegate in place.
            targetChoicer.changeEvent = delegate() {};

            targetChoicer.transform.parent = parentPanel.transform;
            targetChoicer.transform.localScale = Vector3.one;
            targetChoicer.transform.localPosition = new Vector3(x, y);

            // Values and initValue are assigned before Init, which is what consumes them.
            targetChoicer.Values = values;
            targetChoicer.initValue = initValue;
            targetChoicer.Init();
            targetChoicer.changeEvent += onChangeEvent;
        }

        // The alpha applies to the whole parent panel, so any label or sibling in that panel dims
        // along with the control.
        if(enable) {
            parentPanel.alpha = 1f;
            if(targetChoicer != null)
                targetChoicer.GetComponent<BoxCollider>().enabled = true;
        }
        else {
            parentPanel.alpha = 0.5f;
            if(targetChoicer != null)
                targetChoicer.GetComponent<BoxCollider>().enabled = false;
        }
    }
    protected void AddCheck(UIPanel parentPanel,
            int x, int y, bool initValue, System.Action onChangeEvent,
            ref CheckButton targetCheck, bool enable = true) {
        if(targetCheck == null) {
            GameObject newChecker = Instantiate(Resources.Load("GUIPrefabs/CheckButton")) as GameObject;
            targetCheck = newChecker.GetComponent<CheckButton>();
        }

        if(targetCheck != null) {
            // The same reset-then-attach order as for the drop-down applies here: the old callback
            // is dropped, and the new one is added only after InitValue.
            targetCheck.valueChange = delegate() {};

            targetCheck.transform.parent = parentPanel.transform;
            targetCheck.transform.localScale = Vector3.one;
            targetCheck.transform.localPosition = new Vector3(x, y);

            targetCheck.InitValue(initValue);
            targetCheck.valueChange += onChangeEvent;
        }

        if(enable) {
            parentPanel.alpha = 1f;
            if(targetCheck != null)
                targetCheck.GetComponent<BoxCollider>().enabled = true;
        }
        else {
            parentPanel.alpha = 0.5f;
            if(targetCheck != null)
                targetCheck.GetComponent<BoxCollider>().enabled = false;
        }
    }
    /// <summary>
    /// Besides the root collider, every child BoxCollider is toggled, including ones on inactive
    /// children. The child sprite named fillLine is recoloured to show the enabled state.
    /// </summary>
    protected void AddSlider(UIPanel parentPanel, int x, int y, float min,
        float max, float currentValue, System.Action onChangeEvent,
        ref CustomSlider customSlider, bool enable = true ) {

        if(customSlider == null) {
            GameObject newSlider = Instantiate(Resources.Load("GUIPrefabs/Slider")) as GameObject;
            customSlider = newSlider.GetComponent<CustomSlider>();
        }

        if(customSlider != null) {
            customSlider.changeEvent = delegate() {};

            customSlider.transform.parent = parentPanel.transform;
            customSlider.transform.localScale = Vector3.one;
            customSlider.transform.localPosition = new Vector3(x, y);

            // Min and Max are assigned before SetValue, so the value is set against the new range.
            customSlider.Min = min;
            customSlider.Max = max;
            customSlider.SetValue(currentValue);
            customSlider.changeEvent += onChangeEvent;
        }

        if(enable) {
            parentPanel.alpha = 1f;
            if(customSlider != null) {
                customSlider.GetComponent<BoxCollider>().enabled = true;
                // The true argument makes GetComponentsInChildren include inactive children, so
                // hidden parts are toggled too.
                customSlider.GetComponentsInChildren<BoxCollider>(true).ToList().ForEach(new System.Action<BoxCollider>(
                    (BoxCollider boxCollider) => {
                    boxCollider.enabled = true;
                }));
                // Find returns null when no child sprite is named fillLine, and the colour is then
                // left as it is.
                UISprite lineSprite = customSlider.GetComponentsInChildren<UISprite>(true).ToList().Find(
                    new System.Predicate<UISprite>((UISprite s) => {
                        return s.gameObject.name == "fillLine";
                    })
                );
                if(lineSprite != null) {
                    lineSprite.color = Color.white;
                }
            }
        }
        else {
            parentPanel.alpha = 0.5f;
            if(customSlider != null) {
                customSlider.GetComponent<BoxCollider>().enabled = false;
                customSlider.GetComponentsInChildren<BoxCollider>(true).ToList().ForEach(new System.Action<BoxCollider>(
                    (BoxCollider boxCollider) => {
                    boxCollider.enabled = false;
                }));
                UISprite lineSprite = customSlider.GetComponentsInChildren<UISprite>(true).ToList().Find(
                    new System.Predicate<UISprite>((UISprite s) => {
                        return s.gameObject.name == "fillLine";
                    })
                );
                if(lineSprite != null) {
                    // A disabled slider gets a black fill line at half opacity instead of white.
                    Color newColor = Color.black;
                    newColor.a = 0.5f;
                    lineSprite.color = newColor;
                }
            }
        }
    }
}
