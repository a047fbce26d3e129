/*
 * Reads text commands one per line and acts on the scene that PlaceholderScene.Load builds. The
 * commands show or hide windows, call registered listeners, step the loop, print an object's state
 * and imitate hand input on named objects. Run trims each line and hands it to Execute, which
 * dispatches on the first word and passes the rest to a helper. Input and Move first go through
 * Reach, which refuses objects that are inactive in the hierarchy or whose collider is disabled.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using Microsoft.MixedReality.Toolkit.UI;
using TMPro;
using UnityEngine;
using VallezaFramework;

/// <summary>
/// Does Unity's part: loads the placeholder scene, steps the player loop, and reads typed lines,
/// each standing for what Unity or the HoloLens user does.
/// </summary>
public class CommandReader
{
    private readonly TextReader _input;
    private readonly TextWriter _output;

    public CommandReader(TextReader input, TextWriter output)
    {
        _input = input;
        _output = output;
        // Set before the scene loads, so anything logged from here on, the load included, goes to
        // the same writer as the command replies.
        Debug.Writer = output;
        PlaceholderScene.Load();
    }

    public void Run()
    {
        string line;
        while ((line = _input.ReadLine()) != null)
        {
            if (line.Trim().Length == 0) continue;
            // A failing command, such as a bad window name, an unparsable number or a missing
            // object, prints one error line with the exception's message, and reading goes on with
            // the next line.
            try
            {
                Execute(line.Trim());
            }
            catch (Exception e)
            {
                _output.WriteLine("error: " + e.Message);
            }
        }
    }

    private void Execute(string line)
    {
        // Splits at the first space only, so the argument keeps its inner spaces: "move ba_bshou 2
        // 0 0 0" gives "move" and "ba_bshou 2 0 0 0"; a lone word gives an empty rest.
        string[] words = line.Split(' ', 2);
        string rest = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "show":
                ViewFrameComponent.Instance.ShowView(WindowType(rest));
                break;
            case "hide":
                ViewFrameComponent.Instance.HideView(WindowType(rest));
                break;
            case "call":
                Call(rest);
                break;
            case "wait":
                // Parsed with the invariant culture, so "0.5" reads the same under any locale; a
                // malformed number throws and is printed by Run.
                GameLoop.Step(float.Parse(rest, CultureInfo.InvariantCulture));
                break;
            case "state":
                _output.WriteLine(State(Find(rest)));
                break;
            case "move":
                Move(rest);
                break;
            case "focus":
            case "unfocus":
            case "press":
            case "release":
            case "click":
            case "touch":
            case "poke":
                // All seven input words share Input, which branches on the word again.
                Input(words[0], rest);
                break;
            default:
                _output.WriteLine("unknown command: " + line);
                break;
        }
    }

    private static Type WindowType(string name)
    {
        // The name is looked up as a full type name in the assembly that defines PlaceholderScene,
        // and it must derive from BaseWindow; otherwise this throws.
        Type type = typeof(PlaceholderScene).Assembly.GetType(name);
        if (type == null || !typeof(BaseWindow).IsAssignableFrom(type))
            throw new ArgumentException("no window " + name);
        return type;
    }

    private void Call(string text)
    {
        string[] words = text.Split(' ', 2);
        // Everything after the listener name goes as one string argument, so "call A.B x y" passes
        // the single argument "x y"; with nothing after it, no arguments are passed. A null
        // result, from a void method or an unregistered name, prints nothing.
        object result = ListenerFrameComponent.Instance.Call(words[0], words.Skip(1).ToArray<object>());
        // A dictionary prints as key=value pairs joined by commas, in the dictionary's own key
        // order.
        if (result is IDictionary dictionary)
            _output.WriteLine(string.Join(", ", dictionary.Keys.Cast<object>().Select(key => Format(key) + "=" + Format(dictionary[key]))));
        else if (result != null)
            _output.WriteLine(Format(result));
    }

    private static string Format(object value)
    {
        return Convert.ToString(value, CultureInfo.InvariantCulture);
    }

    private static GameObject Find(string name)
    {
        // Inactive objects are searched too, and the first exact name match wins when names
        // repeat.
        Transform found = UnityEngine.Object.FindObjectsOfType<Transform>(true).FirstOrDefault(t => t.name == name);
        if (found == null)
            throw new ArgumentException("no object " + name);
        return found.gameObject;
    }

    // No input reaches an inactive object or one whose collider is off.
    private GameObject Reach(string name)
    {
        GameObject go = Find(name);
        Collider collider = go.GetComponent<Collider>();
        // A missing collider does not block input, but a present and disabled one does. A refusal
        // prints a line and returns null, which the callers take as "do nothing".
        if (go.activeInHierarchy && (collider == null || collider.enabled))
            return go;
        _output.WriteLine(name + " takes no input now");
        return null;
    }

    private void Input(string command, string name)
    {
        GameObject go = Reach(name);
        if (go == null) return;
        if (command == "poke")
        {
            // Fires pressed and then released, with IsTouching set around them.
            PressableButtonHoloLens2 button = go.GetComponent<PressableButtonHoloLens2>();
            button.IsTouching = true;
            button.ButtonPressed.Invoke();
            button.ButtonReleased.Invoke();
            button.IsTouching = false;
            return;
        }
        Interactable interactable = go.GetComponent<Interactable>();
        switch (command)
        {
            case "focus": interactable.SetFocus(true); break;
            case "unfocus": interactable.SetFocus(false); break;
            case "press": interactable.SetPress(true); break;
            case "release": interactable.SetPress(false); break;
            case "click": interactable.TriggerOnClick(); break;
            case "touch":
                // A hand press raises touch-start, then the click as the finger lifts.
                interactable.SetPhysicalTouch(true);
                interactable.TriggerOnClick();
                interactable.SetPhysicalTouch(false);
                break;
        }
    }

    // A hand drag: only while the object's ObjectManipulator is on.
    private void Move(string text)
    {
        string[] words = text.Split(' ');
        // The last three words are x, y and z and the words before them form the name, so
        // "ba_bshou 2 0.1 0 0" moves "ba_bshou 2" to local (0.1, 0, 0).
        string name = string.Join(" ", words.Take(words.Length - 3));
        float[] xyz = words.Skip(words.Length - 3).Select(w => float.Parse(w, CultureInfo.InvariantCulture)).ToArray();
        GameObject go = Reach(name);
        if (go == null) return;
        // A missing ObjectManipulator makes this null, and null is not true, so a missing
        // manipulator refuses the move just as a disabled one does.
        if (go.GetComponent<ObjectManipulator>()?.enabled != true)
        {
            _output.WriteLine(name + " cannot be moved now");
            return;
        }
        go.transform.localPosition = new Vector3(xyz[0], xyz[1], xyz[2]);
    }

    private static string State(GameObject go)
    {
        Transform t = go.transform;
        // "(parent hidden)" appears when the object's own flag is on but an ancestor is off, so
        // the object is still inactive in the hierarchy.
        string text = go.name + (go.activeSelf ? " active" : " inactive") + (go.activeSelf && !go.activeInHierarchy ? " (parent hidden)" : "")
            + " pos " + t.localPosition + " rot " + t.localEulerAngles + " scale " + t.localScale;
        string on = "", off = "";
        foreach (Component component in go.GetComponents<Component>())
        {
            // Only Behaviours, Colliders and Renderers carry an enabled flag. Other components,
            // such as Transform, get null and are skipped, and so is EntityItem.
            bool? enabled = component is Behaviour b ? b.enabled : component is Collider c ? c.enabled : component is Renderer r ? r.enabled : (bool?)null;
            if (enabled == null || component is EntityItem) continue;
            if (enabled.Value) on += " " + component.GetType().Name;
            else off += " " + component.GetType().Name;
        }
        text += " on:" + on + " off:" + off;
        if (go.GetComponent<TextMeshPro>() is TextMeshPro label)
            text += " text \"" + label.text + "\"";
        if (go.GetComponent<Animator>() is Animator animator && animator.StateName != null)
            text += " anim " + animator.StateName + " at " + Format(animator.NormalizedTime) + " speed " + Format(animator.speed);
        // A root object reports "scene" as its parent.
        return text + " under " + (t.parent == null ? "scene" : t.parent.name);
    }
}
