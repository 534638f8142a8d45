// The device: runs frames and turns the commands of standard input into taps, keys, stick moves,
// scrolls and waits; `screen` prints what a player sees.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public partial class Scene
{
    /// <summary>
    /// One frame at 60 frames a second. Wait and every input command advance time in steps of this
    /// size.
    /// </summary>
    public const float Frame = 1f / 60f;

    public void Wait(float seconds)
    {
        // The time is rounded to whole frames. For example, 2.1 s / (1/60) gives 126 ticks. Zero,
        // a negative time or anything under half a frame runs no tick. Math.Round rounds an exact
        // half to the even neighbour.
        for (int i = 0; i < (int)Math.Round(seconds / Frame); i++)
        {
            Engine.Tick(Frame);
        }
    }

    /// <summary>
    /// Runs one command and returns what it prints.
    /// </summary>
    public string Run(string line)
    {
        // A script that throws is logged and the run goes on, as in Unity.
        try
        {
            return RunCommand(line);
        }
        catch (Exception e)
        {
            // The message comes back prefixed with "error: " and ends in a newline, so the reading
            // loop prints it and carries on with the next line.
            Engine.Errors.Add(e);
            return "error: " + e.Message + "\n";
        }
    }

    private string RunCommand(string line)
    {
        // A count of 2 keeps everything after the first word as one argument. For example, "scroll
        // Combo List 0.5" gives "scroll" and "Combo List 0.5". The argument is trimmed again
        // below.
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        // A blank or whitespace-only line prints nothing and runs no frame.
        if (words.Length == 0)
        {
            return "";
        }
        string arg = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "tap":
                // A tap that matched runs one frame, so its effects are in place before the next
                // command. A miss runs none.
                return Tap(arg) ? Step() : "no active button named " + arg + "\n";
            case "key":
                // Names are matched ignoring case. Enum.TryParse also accepts a numeric string,
                // even one no KeyCode member has.
                if (Enum.TryParse(arg, true, out KeyCode key))
                {
                    Input.PressKey(key);
                    return Step();
                }
                return "no key " + arg + "\n";
            case "stick":
                // The argument splits on single spaces, so "0.5  1" with two spaces gives three
                // parts and is refused.
                string[] xy = arg.Split(' ');
                // The invariant culture makes "0.5" read the same under any machine locale.
                if (xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
                    && float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
                {
                    ETCInput.SetAxis("Horizontal", x);
                    ETCInput.SetAxis("Vertical", y);
                    // The joystick's release event is wired in the scene to the move-up input.
                    var controls = FindActive<GetInput>("Controls");
                    // Only a stick set back to exactly 0 0 releases the move input, and only while
                    // an active object named Controls carries GetInput.
                    if (x == 0 && y == 0 && controls != null)
                    {
                        controls.MovePointerUp();
                    }
                    return Step();
                }
                return "stick takes X Y\n";
            case "press":
                // The button is held for one frame and released for the next, so scripts see a
                // press, then a release. The command takes two frames.
                if (arg == "Punch" || arg == "Kick")
                {
                    ETCInput.SetButton(arg, true);
                    Step();
                    ETCInput.SetButton(arg, false);
                    return Step();
                }
                return "press takes Punch or Kick\n";
            case "scroll":
                // The last space divides name from position, so list names may contain spaces. For
                // example, "Combo List 0.5" gives the name "Combo List" and the position "0.5".
                // With no space, or only a leading one, space is not above 0 and the list stays
                // null.
                int space = arg.LastIndexOf(' ');
                var scroll = space > 0 ? FindActive<ScrollRect>(arg.Substring(0, space)) : null;
                // When scroll is null the condition stops here, so Substring is never reached with
                // a missing space.
                if (scroll != null && float.TryParse(arg.Substring(space + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out float p))
                {
                    // A drag moves the list for a frame, as a finger does.
                    scroll.velocity = Vector2.right;
                    scroll.horizontalNormalizedPosition = p;
                    Step();
                    // Velocity goes back to zero after that single frame, so only the stepped
                    // frame sees the list moving.
                    scroll.velocity = Vector2.zero;
                    return "";
                }
                return "no active scroll list " + arg + "\n";
            case "wait":
                if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
                {
                    Wait(seconds);
                    return "";
                }
                return "wait takes seconds\n";
            case "screen":
                return Screen();
            default:
                // The unknown line is echoed trimmed, whole, argument included.
                return "unknown command: " + line.Trim() + "\n";
        }
    }

    /// <summary>
    /// Returns an empty string so command cases can return the stepped frame's output directly.
    /// </summary>
    private string Step()
    {
        Engine.Tick(Frame);
        return "";
    }

    /// <summary>
    /// Taps the active button named NAME (or whose label reads NAME); an object that takes pointer
    /// presses (a popup) gets one.
    /// </summary>
    public bool Tap(string name)
    {
        // Objects are checked in the order Engine.SceneObjects yields them, and the first match
        // wins. Two active buttons sharing a name or label click only the first.
        foreach (var go in Engine.SceneObjects())
        {
            if (!go.activeInHierarchy)
            {
                continue;
            }
            var button = go.GetComponent<Button>();
            // GetComponentInChildren looks at the object itself first, then its children. So a
            // button's label may sit on the button or below it.
            var label = go.GetComponentInChildren<Text>();
            // Matching is exact and case-sensitive, on either the object's name or its label's
            // text.
            if (button != null && (go.name == name || (label != null && label.text == name)))
            {
                button.onClick.Invoke();
                return true;
            }
            // An object without a Button is matched by name only, never by label. It gets a
            // pointer-down built with a null event system.
            if (button == null && go.name == name && go.GetComponent<IPointerDownHandler>() is IPointerDownHandler handler)
            {
                handler.OnPointerDown(new PointerEventData(null));
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the first active object with exactly this name that carries T, or null. The stick
    /// and scroll commands check for that null.
    /// </summary>
    public T FindActive<T>(string name) where T : Component
    {
        foreach (var go in Engine.SceneObjects())
        {
            if (go.activeInHierarchy && go.name == name && go.GetComponent<T>() != null)
            {
                return go.GetComponent<T>();
            }
        }
        return null;
    }

    /// <summary>
    /// What a player sees: each active object of the UI with its text, a bar's fill, a colour other
    /// than white and a sprite; buttons are marked [name]. Fighters on stage are listed after.
    /// </summary>
    public string Screen()
    {
        var text = new StringBuilder();
        Print(mainUI.transform, 0, text);
        foreach (var go in Engine.SceneObjects())
        {
            // Each object prints at most one line, and Entity is checked first. Fighters, which
            // also carry PlayerController, print as fighters. The list preview, which has
            // PlayerController but no Entity, prints as a list preview.
            var entity = go.GetComponent<Entity>();
            if (entity != null && go.activeInHierarchy)
            {
                var animator = go.GetComponent<Animator>();
                // "0.#" keeps at most one decimal: 10 prints "10" and 7.46 prints "7.5".
                text.AppendLine(string.Format(CultureInfo.InvariantCulture, "fighter {0}: health {1:0.#}/{2:0.#} playing {3}",
                    go.name, entity.curHealth, entity.maxHealth, animator.LastTrigger));
            }
            else if (go.GetComponent<GraphicAnimationShow>() != null && go.activeInHierarchy)
            {
                text.AppendLine("preview playing " + go.GetComponent<Animator>().LastTrigger);
            }
            else if (go.GetComponent<PlayerController>() != null && go.activeInHierarchy)
            {
                text.AppendLine("list preview playing " + go.GetComponent<Animator>().LastTrigger);
            }
        }
        // Each playing AudioSource adds its clip's name in scene order. With none playing the line
        // reads "off".
        var music = new List<string>();
        foreach (var go in Engine.SceneObjects())
        {
            var source = go.GetComponent<AudioSource>();
            if (source != null && source.isPlaying)
            {
                music.Add(source.clip.name);
            }
        }
        text.AppendLine("music: " + (music.Count > 0 ? string.Join(" ", music) : "off"));
        // Substring(8) drops the eight characters of "oneshot:". The Clear that follows empties
        // the whole log, entries of other kinds included.
        var sounds = AudioSource.Log.FindAll(s => s.StartsWith("oneshot:")).ConvertAll(s => s.Substring(8));
        AudioSource.Log.Clear();
        text.AppendLine("sounds since last screen: " + (sounds.Count > 0 ? string.Join(" ", sounds) : "none"));
        return text.ToString();
    }

    /// <summary>
    /// Walks the UI tree depth first, indenting two spaces per level.
    /// </summary>
    private static void Print(Transform node, int depth, StringBuilder text)
    {
        // Because the walk stops at an object whose own active flag is off, none of its children
        // print either.
        if (!node.gameObject.activeSelf)
        {
            return;
        }
        var parts = new List<string>();
        if (node.GetComponent<Button>() != null)
        {
            parts.Add("[" + node.name + "]");
        }
        else
        {
            parts.Add(node.name);
        }
        var label = node.GetComponent<Text>();
        // A disabled Text is left out entirely. A disabled Image still prints, marked "hidden".
        if (label != null && label.enabled)
        {
            parts.Add("\"" + label.text + "\"");
        }
        var image = node.GetComponent<Image>();
        if (image != null)
        {
            if (!image.enabled)
            {
                parts.Add("hidden");
            }
            // Fill shows only below 1, with two decimals. For example, 0.5 prints "fill 0.50".
            if (image.fillAmount < 1f)
            {
                parts.Add(string.Format(CultureInfo.InvariantCulture, "fill {0:0.00}", image.fillAmount));
            }
            // Any colour not exactly white prints. For example, Color.gray prints "colour
            // (0.5,0.5,0.5,1)".
            if (image.color != Color.white)
            {
                parts.Add(string.Format(CultureInfo.InvariantCulture, "colour ({0:0.##},{1:0.##},{2:0.##},{3:0.##})", image.color.r, image.color.g, image.color.b, image.color.a));
            }
            if (image.sprite != null)
            {
                parts.Add("sprite " + image.sprite.name);
            }
        }
        text.Append(new string(' ', depth * 2)).AppendLine(string.Join(" ", parts));
        foreach (Transform child in node)
        {
            Print(child, depth + 1, text);
        }
    }
}
