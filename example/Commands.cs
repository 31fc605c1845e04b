using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's typed input: taps (OBJECT METHOD [ARGUMENT]), key, mouse, tilt, wait and show.
/// </summary>
public static class Commands
{
    /// <summary>Runs one command, then a frame (wait runs its own); false when it could not be carried out.</summary>
    public static bool Run(string line)
    {
        // The line splits into at most three parts, so the argument keeps its spaces: "X Y hello
        // world" gives words[2] "hello world". A blank line gives no words and waits one frame.
        var words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.Length == 0 ? "wait" : words[0])
            {
                case "show":
                    Console.Write(Show());
                    return true;
                case "wait":
                    // Seconds become whole frames: "wait 1" gives 1 / (1/30) = 30 frames. "wait"
                    // with no number throws IndexOutOfRangeException, which is reported as a bad
                    // argument.
                    var frames = words.Length == 0 ? 1 : Math.Round(Number(words[1]) / Engine.Step);
                    for (var i = 0; i < frames; i++)
                        Engine.Frame();
                    return true;
                case "key":
                    // Key names are case-sensitive, and an unknown one throws ArgumentException,
                    // caught below.
                    Engine.Press(Enum.Parse<KeyCode>(words[1]));
                    break;
                case "mouse":
                    Engine.SetMouse(Number(words[1]), Number(words[2]));
                    break;
                case "tilt":
                    Engine.SetTilt(Number(words[1]));
                    break;
                default:
                    // A tap that finds no object or method has already printed why, so it returns
                    // false without a frame.
                    if (!Tap(words))
                        return false;
                    break;
            }
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException || e is InvalidCastException)
        {
            // Only these four exception kinds are caught; any other leaves Run to its caller. A
            // tapped method's own exceptions arrive wrapped and are handled inside Tap.
            Console.WriteLine("Bad argument in: " + line);
            return false;
        }
        // Every successful key, mouse, tilt or tap command ends here, so its effect is seen in
        // exactly one frame.
        Engine.Frame();
        return true;
    }

    /// <summary>
    /// Invariant culture, so "0.5" parses the same whatever the machine's locale.
    /// </summary>
    private static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    /// <summary>What a tap does: calls the method on the named active object's component that has it, or on the object.</summary>
    private static bool Tap(string[] words)
    {
        // GameObject.Find only finds active objects, so an object in a hidden branch can't be
        // tapped.
        var target = GameObject.Find(words[0]);
        if (target == null)
        {
            Console.WriteLine("No active object named " + words[0]);
            return false;
        }
        var argument = words.Length > 2 ? words[2] : null;
        // Components are tried in their order, then the GameObject itself; the first one with a
        // matching method receives the tap.
        foreach (var receiver in target.GetComponents<Component>().Append<object>(target))
        {
            // A method matches by name and by arity: no parameters without an argument, exactly
            // one with it. Generic methods are skipped.
            var method = receiver.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(m => m.Name == (words.Length > 1 ? words[1] : null) && !m.IsGenericMethod && m.GetParameters().Length == (argument == null ? 0 : 1));
            if (method == null)
                continue;
            // Unity sends a tap only to an enabled collider.
            if (method.Name == "OnMouseDown" && !(receiver as Component).collider.enabled)
            {
                Console.WriteLine(words[0] + " can't be tapped now");
                return false;
            }
            // The text is converted to the parameter's type, e.g. "2" to int 2. Text that won't
            // convert throws FormatException or InvalidCastException, which Run reports.
            var arguments = argument == null ? null : new[] { Convert.ChangeType(argument, method.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
            try
            {
                method.Invoke(receiver, arguments);
            }
            catch (TargetInvocationException e)
            {
                // The method's own exception is printed but still counts as a tap, so Run goes on
                // to its frame.
                Console.WriteLine("Exception: " + e.InnerException.GetType().Name + ": " + e.InnerException.Message);
            }
            return true;
        }
        Console.WriteLine("No method " + (words.Length > 1 ? words[1] : string.Empty) + (argument == null ? string.Empty : " taking an argument") + " on " + words[0]);
        return false;
    }

    /// <summary>The active objects as an indented tree, with what each shows or plays.</summary>
    public static string Show()
    {
        // The header gives the scene name and game time, e.g. "[Garage, 1.5 s]".
        var text = new StringBuilder(string.Format(CultureInfo.InvariantCulture, "[{0}, {1:0.0} s]\n", Application.loadedLevelName, Time.time));
        // Only roots that are active themselves are described; Describe then skips each inactive
        // child with its whole subtree.
        foreach (var root in Engine.Objects.Where(o => o.transform.parent == null && o.activeSelf))
            Describe(root.transform, 0, text);
        return text.ToString();
    }

    private static void Describe(Transform transform, int depth, StringBuilder text)
    {
        // Two spaces of indent per level of depth.
        text.Append(' ', depth * 2).Append(transform.name);
        // Each component adds its own fragment; components matching no case add nothing.
        foreach (var component in transform.gameObject.GetComponents<Component>())
            text.Append(component switch
            {
                Text label => " \"" + label.text + "\"",
                Image image => string.Format(CultureInfo.InvariantCulture, " [{0} fill {1:0.00}]", image.sprite?.name ?? "image", image.fillAmount),
                RawImage raw when raw.enabled => " [" + raw.texture?.name + "]",
                Camera camera when camera.enabled => " camera at " + transform.position + " turned " + transform.eulerAngles + " fov " + camera.fieldOfView,
                Acar car => " car at " + transform.position + " turned " + transform.eulerAngles + string.Format(CultureInfo.InvariantCulture, " speed {0:0.0}", car.rigidbody.velocity.magnitude),
                AudioSource audio when audio.isPlaying => string.Format(CultureInfo.InvariantCulture, " playing at volume {0}", audio.volume * AudioListener.volume),
                _ => string.Empty
            });
        text.Append('\n');
        foreach (Transform child in transform)
            if (child.gameObject.activeSelf)
                Describe(child, depth + 1, text);
    }
}
