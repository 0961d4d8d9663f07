/*
 * Drives switching, clicks, slider, drag and pinch components through simulated clicks, mouse
 * input, touches and frames, then checks what each leaves behind. Each test builds its own objects
 * through the shared helpers and alternates input with Player.Frame, so components see the input
 * in an update before the assertions read active children, positions or values. The pinch test
 * changes ARManager.DepthScale, a static value, and puts it back to 1 in a finally block so later
 * tests start from that value.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Object switching, clicks, the slider, dragging and the pinch.
public class SwitchingTests : SceneTest
{
    /// A switcher's object holding its stages, left inactive so that the caller adds components first.
    static GameObject Stages(params string[] names)
    {
        var root = new GameObject("Stages");
        // Components added to an inactive object do not wake until it is activated, so the caller
        // can set their fields first and they start with those values.
        root.SetActive(false);
        foreach (var n in names) Parts.Child(n, root.transform);
        return root;
    }

    [Fact]
    public void ArrowsAndTheNextButtonStepTheSwitcherThroughItsStages()
    {
        Parts.MainCamera();
        // The stages are created out of name order, yet the test expects Stage1 first and then
        // Stage2 and Stage3, so the switcher is expected to step by name rather than by child
        // order.
        var root = Stages("Stage2", "Stage1", "Stage3");
        var sw = root.AddComponent<ObjectSwitcher>();
        var arrows = root.AddComponent<SwitchArrows>();
        arrows.ArrowLeft = GameObject.CreatePrimitive(PrimitiveType.Cube);
        arrows.ArrowRight = GameObject.CreatePrimitive(PrimitiveType.Cube);
        // The root sits at the origin, so a distance of 3 puts the right arrow at x = 3, as
        // asserted after the first frame.
        arrows.Distance = 3;
        root.SetActive(true);
        // Lists the names of the children whose own active flag is set, joined by commas, so a
        // single name means exactly one stage is shown.
        string Active() => string.Join(",", root.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name));
        Player.Frame();
        Assert.Equal("Stage1", Active());
        Assert.Equal(new Vector3(3, 0, 0), arrows.ArrowRight.transform.position);

        // Each accepted right-arrow click steps one stage forward, and only after a
        // ResetRightArrow message does the next click count; Stage3 wraps to Stage1.
        Parts.Click(arrows.ArrowRight);
        Assert.Equal("Stage2", Active());
        Parts.Click(arrows.ArrowRight);
        Assert.Equal("Stage2", Active()); // the arrow waits for its reset
        root.SendMessage("ResetRightArrow");
        Parts.Click(arrows.ArrowRight);
        Assert.Equal("Stage3", Active());
        root.SendMessage("ResetRightArrow");
        Parts.Click(arrows.ArrowRight);
        Assert.Equal("Stage1", Active());

        // A collision on the left arrow steps backwards, so Stage1 wraps to Stage3; a second
        // collision with no reset leaves the stage unchanged.
        arrows.ArrowLeft.SendMessage("OnCollisionEnter", new Collision(arrows.ArrowRight.collider));
        Assert.Equal("Stage3", Active());
        arrows.ArrowLeft.SendMessage("OnCollisionEnter", new Collision(arrows.ArrowRight.collider));
        Assert.Equal("Stage3", Active());

        var next = GameObject.CreatePrimitive(PrimitiveType.Cube);
        // ActivateNext on another object drives the same switcher forward, wrapping from Stage3 to
        // Stage1.
        next.AddComponent<ActivateNext>().sobj = sw;
        Parts.Click(next);
        Assert.Equal("Stage1", Active());
        // Disabling the arrows component is expected to hide both arrow objects.
        arrows.enabled = false;
        Assert.False(arrows.ArrowLeft.activeSelf || arrows.ArrowRight.activeSelf);
    }

    [Fact]
    public void ASubscriberAttachedBeforeTheSwitcherWakesKeepsHearingIt()
    {
        var root = Stages("A", "B");
        var sw = root.AddComponent<ObjectSwitcher>();
        var seen = new List<string>();
        Assert.Equal(2, sw.ListOfGameObjects.Count); // read first, as MarkerObjectFirstShowAnimation does
        // The handler is attached after the list was read but before activation, so the switcher's
        // waking must keep it; one step from A reports B.
        sw.OnAfterGameObjectActive += o => seen.Add(o.name);
        root.SetActive(true);
        sw.ActivateNext();
        Assert.Equal("B", seen.LastOrDefault());
    }

    [Fact]
    public void ClickAndCollisionHooksCallTheirActions()
    {
        Parts.MainCamera();
        var box = GameObject.CreatePrimitive(PrimitiveType.Cube);
        var clicks = 0;
        box.AddComponent<ClickOnObject>().action = () => clicks++;
        // Parts.Click and UICamera.Click are two separate click paths, and the action runs once
        // for each, giving 2.
        Parts.Click(box);
        UICamera.Click(box);
        Assert.Equal(2, clicks);

        var hits = 0;
        var target = GameObject.CreatePrimitive(PrimitiveType.Sphere);
        var other = GameObject.CreatePrimitive(PrimitiveType.Sphere);
        var check = box.AddComponent<CheckCollision>();
        check.targetObjects = new[] { target.transform };
        check.action = () => hits++;
        // A collision with an object outside targetObjects is ignored, while a collision and a
        // trigger with the target each count, so hits ends at 2.
        box.SendMessage("OnCollisionEnter", new Collision(other.collider));
        box.SendMessage("OnCollisionEnter", new Collision(target.collider));
        box.SendMessage("OnTriggerEnter", target.collider);
        Assert.Equal(2, hits);

        // The group names the component type as a string; sending Enable false to the group
        // disables that component on its child.
        var group = Parts.Add<ActivateByComponent>("Group", g => g.component = "RevolvesAroundZ");
        var turbine = Parts.Child("T", group.transform).AddComponent<RevolvesAroundZ>();
        group.SendMessage("Enable", false);
        Assert.False(turbine.enabled);
    }

    [Fact]
    public void DraggingTheKnobAlongTheTrackMovesItAndSetsTheValue()
    {
        Parts.MainCamera();
        var track = GameObject.CreatePrimitive(PrimitiveType.Cube);
        track.transform.position = new Vector3(0, -1, 0);
        track.transform.localScale = new Vector3(4, 0.2f, 0.2f);
        var slider = track.AddComponent<Slider>();
        slider.minValue = 8;
        slider.maxValue = 60;
        var knob = GameObject.CreatePrimitive(PrimitiveType.Sphere);
        knob.transform.position = new Vector3(0, -1, -0.3f);
        knob.transform.localScale = Vector3.one * 0.3f;
        knob.AddComponent<MultiplySliderController>().slider = slider;
        Player.Frame();
        // After one frame with the knob controller present, the slider and the track's collider
        // are both expected to be off.
        Assert.False(slider.enabled || track.collider.enabled);

        // The press over the knob grabs it in one frame, and the moved pointer takes effect in the
        // next.
        Input.mousePosition = Camera.main.WorldToScreenPoint(knob.transform.position);
        Input.PressKey(KeyCode.Mouse0);
        Player.Frame();
        Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(1, -1, -0.1f)); // on the track's face, 3/4 along
        Player.Frame();
        // The track is centred at x = 0 and scaled to 4, so it spans -2..2, and x = 1 lies 3/4
        // along it: 8 + 0.75 × (60 − 8) = 47.
        Assert.Equal(47f, slider.value, 3);
        // The knob takes only the pointer's x on the track and keeps its own y and z.
        Assert.Equal(new Vector3(1, -1, -0.3f), knob.transform.position);

        Input.ReleaseKey(KeyCode.Mouse0);
        Player.Frame();
        Assert.False(slider.enabled);
        // After the release the knob is no longer held, so a new press on the track away from the
        // knob leaves the value at 47, even over two frames.
        Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(-1, -1, -0.1f));
        Input.PressKey(KeyCode.Mouse0);
        Player.Frames(2);
        Assert.Equal(47f, slider.value, 3);
    }

    [Fact]
    public void MouseDragPutsItsObjectUnderThePointerAlongItsParentsX()
    {
        Parts.MainCamera();
        var wall = GameObject.CreatePrimitive(PrimitiveType.Cube);
        wall.transform.position = new Vector3(0, 0, 2);
        wall.transform.localScale = new Vector3(30, 10, 1);
        var rail = new GameObject("Rail");
        rail.transform.position = new Vector3(1, 0, 0);
        rail.transform.localScale = Vector3.one * 2;
        var handle = Parts.Child("Handle", rail.transform);
        handle.transform.localPosition = new Vector3(1, 0.5f, 0);
        handle.AddComponent<MouseDrag>();
        var free = new GameObject("Free"); // no parent: along the world's x
        free.transform.position = new Vector3(2, -1, 0);
        free.AddComponent<MouseDrag>();

        // The handle starts at world (3, 1, 0): the rail at x = 1 plus its local (1, 0.5, 0)
        // scaled by 2. The pointer is over (7, 1, 1.5) on the wall's face, and both objects take x
        // = 7 while keeping their own y and z.
        Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(7, 1, 1.5f));
        Input.PressKey(KeyCode.Mouse0);
        Player.Frame();
        Parts.Near(new Vector3(7, 1, 0), handle.transform.position);
        Parts.Near(new Vector3(7, -1, 0), free.transform.position);
    }

    [Fact]
    public void APinchScalesTheMarkerDepthAndAClosePinchStopsAtTheSmallestZoom()
    {
        var pinch = Parts.Add<GestureHandler>("Gestures");
        // Holds the two touches "from" and then "to" pixels apart for one frame each, then lifts
        // both and runs one more frame, so the handler sees the pinch start, change and end.
        void Pinch(float from, float to)
        {
            foreach (var d in new[] { from, to })
            {
                Input.SetTouches(new Touch { position = new Vector2(100, 300) }, new Touch { fingerId = 1, position = new Vector2(100 + d, 300) });
                Player.Frame();
            }
            Input.SetTouches();
            Player.Frame();
        }
        try
        {
            // The diagonal of a 1280×720 screen, about 1468.6 pixels, is the unit the expected
            // scale is measured in.
            var diagonal = Mathf.Sqrt(1280f * 1280f + 720f * 720f);
            Pinch(600, 900);
            // Spreading the fingers from 600 to 900 pixels widens them by 300, so the expected
            // scale is 1 / (1 + 300/1468.6) ≈ 0.830.
            Assert.Equal(1f / (1f + 300f / diagonal), ARManager.DepthScale, 4);
            // Two pinches that each close the fingers by 1300 pixels push the scale past its upper
            // limit, where it is expected to hold at 5.
            Pinch(1400, 100);
            Pinch(1400, 100);
            Assert.Equal(5f, ARManager.DepthScale, 4);
        }
        finally
        {
            // DepthScale is static and shared with other tests, so it is reset to 1 even when an
            // assertion fails.
            ARManager.DepthScale = 1f;
        }
    }
}
