// Stand-in for Easy Touch Controls' ETCInput: the on-screen joystick axes and buttons of the phone
// build, held by the host instead of a finger.
// Host API: ETCInput.SetAxis(string name, float value) (e.g. "Horizontal", "Vertical"),
// ETCInput.SetButton(string name, bool pressed) (e.g. "Punch", "Kick"). GetButton is true while held;
// GetButtonUp is true during the first Tick after the release.
using System.Collections.Generic;

public static class ETCInput
{
    private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
    private static readonly HashSet<string> held = new HashSet<string>();
    private static HashSet<string> heldLastFrame = new HashSet<string>();
    private static HashSet<string> up = new HashSet<string>();

    public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;
    public static bool GetButton(string buttonName) => held.Contains(buttonName);
    public static bool GetButtonUp(string buttonName) => up.Contains(buttonName);

    public static void SetAxis(string axisName, float value) => axes[axisName] = value;
    public static void SetButton(string buttonName, bool pressed)
    {
        if (pressed) held.Add(buttonName); else held.Remove(buttonName);
    }

    internal static void BeginFrame()
    {
        up = new HashSet<string>(heldLastFrame);
        up.ExceptWith(held);
        heldLastFrame = new HashSet<string>(held);
    }

    internal static void Reset()
    {
        axes.Clear();
        held.Clear();
        heldLastFrame.Clear();
        up.Clear();
    }
}
