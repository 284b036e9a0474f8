/*
 * Tests the scrolling background strip, lamp flicker setup and gamepad-driven UI input. ClickOnly
 * and DragOnly are minimal handlers that count the pointer events GamepadInputModule sends them.
 * Strip builds a strip with a chosen speed preset and returns its three copies. Panel, Control,
 * Point and Begin build an event system with controls at given x positions, then drive it one
 * frame per Point by moving the mouse, setting the horizontal axis and pressing buttons.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Handles clicks only, with no pointer-down or pointer-up, so Submit has to deliver the click
/// directly.
/// </summary>
public class ClickOnly : MonoBehaviour, IPointerClickHandler
{
    public int clicks;
    public void OnPointerClick(PointerEventData eventData) => clicks++;
}

/// <summary>
/// Counts drag, end-drag and pointer-up calls separately, so a test can check that a drag ends with
/// one of each.
/// </summary>
public class DragOnly : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerUpHandler
{
    public int drags, ends, ups;
    public void OnBeginDrag(PointerEventData eventData) { }
    public void OnDrag(PointerEventData eventData) => drags++;
    public void OnEndDrag(PointerEventData eventData) => ends++;
    public void OnPointerUp(PointerEventData eventData) => ups++;
}

public class VisualsTests : GameTest
{
    static Transform[] Strip(string preset, out GameObject go)
    {
        var root = Scene.Root();
        Host.Child(root, "Camera", typeof(Camera)).tag = "MainCamera";
        var strip = Host.Child(root, "Hills");
        strip.SetActive(false);
        var anim = Host.Child(root, "Strip").AddComponent<BackgroundAnimation>();
        // Takes the enum type from the field's current value so the preset name can be parsed
        // without naming the type.
        Host.Set(anim, "animationSpeed", System.Enum.Parse(Host.Get<object>(anim, "animationSpeed").GetType(), preset));
        Host.Set(anim, "speed", 1.5f);
        Host.Set(anim, "animatedObject", strip);
        Host.Set(anim, "repeatDistance", 1f);
        root.SetActive(true);
        go = anim.gameObject;
        return Host.Get<Transform[]>(anim, "bgObjects");
    }

    [Fact]
    public void StripScrollsWrapsBehindAndGoesOnDisable()
    {
        var c = Strip("Background", out var go);
        // w is 2 * 5 * 1920 / 1080, about 17.78, and the copies start at 0, w and 2w.
        float w = 2 * 5 * 1920 / 1080f;
        Assert.Equal(new[] { 0, w, 2 * w }, c.Select(t => t.position.x));
        Host.RunFor(11.8f);
        // Background moves 3 units per second, so after 11.8 s the first copy sits at -35.4, just
        // short of -2w (about -35.56).
        Assert.Equal(-35.4, c[0].position.x, 1);
        Host.RunFor(0.1f);
        // Another 0.1 s takes it past -2w, so it wraps to one width after the last copy.
        Assert.Equal(c[2].position.x + w, c[0].position.x, 3);
        Assert.Equal(c[2].position.x - w, c[1].position.x, 3);
        go.SetActive(false);
        Host.Step();
        // Disabling the strip destroys all its copies.
        Assert.All(c, t => Assert.True(t == null));
    }

    [Theory]
    [InlineData("Background", 3)]
    [InlineData("Foreground", 6)]
    [InlineData("Custom", 1.5f)]
    public void PresetsSetTheSpeed(string preset, float speed)
    {
        var c = Strip(preset, out _);
        Host.RunFor(1);
        Assert.Equal(-speed, c[0].position.x, 3);
    }

    [Fact]
    public void MostLampsShineAndSteadyOnesKeepTheirRange()
    {
        // The fixed seed makes the split deterministic: 16 of 20 lamps are lit and one of them
        // flickers.
        Random.InitState(42);
        var root = Scene.Root();
        var lamps = Enumerable.Range(0, 20).Select(i => Host.Child(root, "Lamp", typeof(Light), typeof(LightPost)).GetComponent<LightPost>()).ToArray();
        foreach (var l in lamps) l.RangeMultiplier = 2;
        root.SetActive(true);
        Host.Steps(2);
        var on = lamps.Where(l => l.GetComponent<Light>().enabled).ToArray();
        var flicker = on.Where(l => Host.Get<bool>(l, "isFlickering")).ToArray();
        Assert.Equal((16, 1), (on.Length, flicker.Length));
        Assert.All(on.Except(flicker), l => Assert.Equal(2, l.GetComponent<Light>().range));
        // The flickering lamp's range must stay within 0 to 200/60.
        Assert.InRange(flicker[0].GetComponent<Light>().range, 0, 200 / 60f);
    }

    static GameObject Panel()
    {
        var root = Scene.Root();
        Host.Child(root, "EventSystem", typeof(EventSystem), typeof(GamepadInputModule));
        return Host.Child(root, "Panel");
    }

    static T Control<T>(GameObject panel, float x) where T : Component
    {
        var go = Host.Child(panel, "Control", typeof(RectTransform), typeof(Image));
        go.transform.position = new Vector3(x, 100);
        // Image is already on the object, so a component is added only when the object lacks one.
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    /// <summary>
    /// Each call is one frame: the mouse at x on row 100, the horizontal axis set, an optional
    /// button press, then a step.
    /// </summary>
    static void Point(float x, string press = null, float axis = 0)
    {
        Host.MousePosition = new Vector3(x, 100);
        Host.SetAxis("Horizontal", axis);
        if (press != null) Host.Press(press);
        Host.Step();
    }

    static GameObject Selected => EventSystem.current.currentSelectedGameObject;

    static void Begin(GameObject panel)
    {
        panel.transform.root.gameObject.SetActive(true);
        // Starts with the pointer over empty space, away from every control.
        Point(1500);
    }

    [Fact]
    public void SubmitClicksAndSelectsTheAxisScrollsAndEmptySpaceClears()
    {
        var panel = Panel();
        var button = Control<Button>(panel, 100);
        var bar = Control<Scrollbar>(panel, 500);
        int clicks = 0;
        button.onClick.AddListener(() => clicks++);
        Begin(panel);
        Point(100, "Submit");
        Assert.Equal(1, clicks);
        // Submitting over a control sets GameInput.hover.
        Assert.True(GameInput.hover);
        Assert.Same(button.gameObject, Selected);
        Point(100, "Submit");
        Assert.Equal(2, clicks);
        Point(500, "Submit");
        Point(500, null, 1);
        // Axis 1 on the selected scrollbar moves it by 0.01.
        Assert.Equal(0.01f, bar.value, 4);
        Point(1500);
        // Moving to empty space clears both the selection and the hover.
        Assert.Null(Selected);
        Assert.False(GameInput.hover);
    }

    [Theory]
    [InlineData(0, 100, 1, 51)]
    [InlineData(20, 70, -0.5f, 49.75f)]
    [InlineData(0, 100, 0.005f, 50)]
    public void AxisMovesASelectedSliderByItsRange(float min, float max, float axis, float expected)
    {
        var panel = Panel();
        var slider = Control<Slider>(panel, 300);
        slider.minValue = min;
        slider.maxValue = max;
        slider.value = 50;
        Begin(panel);
        Point(300, "Submit");
        Point(300, null, axis);
        // The step is the axis times 1% of the range: 1 * 1 takes the value to 51 and -0.5 * 0.5
        // takes it to 49.75, while 0.005 leaves it at 50.
        Assert.Equal(expected, slider.value, 3);
    }

    [Fact]
    public void SubmitClicksAHandlerWithoutDownUpTheHierarchyAndSelectsNothing()
    {
        var panel = Panel();
        var target = Host.Child(panel, "Target", typeof(ClickOnly)).GetComponent<ClickOnly>();
        // The Image is a child of the click handler, so the click has to bubble up to reach it;
        // nothing selectable is hit, so nothing gets selected.
        Control<Image>(target.gameObject, 700);
        Begin(panel);
        Point(700, "Submit");
        Assert.Equal(1, target.clicks);
        Assert.Null(Selected);
        Assert.False(GameInput.hover);
    }

    [Fact]
    public void ReleasingSubmitEndsTheLookDrag()
    {
        var panel = Panel();
        var target = Control<DragOnly>(panel, 700);
        Begin(panel);
        Point(700, "Submit");
        Point(600);
        Point(500);
        // Pressing Submit on the target and then moving the pointer twice without Submit must
        // produce exactly one drag, one end-drag and one pointer-up.
        Assert.Equal((1, 1, 1), (target.drags, target.ends, target.ups));
    }
}
