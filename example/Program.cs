// The start: does the engine's part. It registers the scenes "MainMenu", "Main" and "Prototype", loads
// the one named on the command line ("MainMenu" when none is) and runs the game on commands typed on
// standard input, one a line.
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Invariant culture makes every number parse and print with a dot whatever the machine's
    /// locale, so "0.5" reads the same everywhere.
    /// </summary>
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    public static void Main(string[] args)
    {
        // The names must be registered before LoadScene can look one up.
        Scenes.Register();
        Engine.LoadScene(args.Length > 0 ? args[0] : "MainMenu");
        string line;
        // The loop ends when a command sets Engine.quit or standard input reaches its end, where
        // ReadLine gives null.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            // Empty entries are dropped, so "  key  Space down " becomes the three words key,
            // Space and down, and a blank line is skipped below.
            string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) continue;
            // A bad number, an unknown key name or a missing word makes the command throw; the
            // message is printed and the loop reads on, so one mistyped line never ends the run.
            try { Run(w); }
            catch (Exception e) { Console.WriteLine("error: " + e.Message); }
        }
    }

    public static void Run(string[] w)
    {
        switch (w[0])
        {
            case "frames":
                // Each step is one frame of 1/60 second, so "frames 60" runs one simulated second,
                // or fewer frames if one of them sets Engine.quit.
                for (int i = int.Parse(w[1]); i > 0 && !Engine.quit; i--) Engine.Frame(1f / 60f);
                break;
            case "key":
                // Enum.Parse without an ignore-case flag needs the exact KeyCode spelling; any
                // third word other than "down" releases the key.
                Input.SetKey(Enum.Parse<KeyCode>(w[1]), w[2] == "down");
                break;
            case "axis":
                // Every word between the command and the last one is the axis name, so "axis Mouse
                // X 0.5" sets "Mouse X" to 0.5.
                Input.SetAxis(string.Join(" ", w, 1, w.Length - 2), float.Parse(w[w.Length - 1], Inv));
                break;
            case "touch":
                // "touch off" leaves no touches; otherwise exactly one touch is held, at (X, Y)
                // and moved by (DX, DY) since the last frame.
                Input.touches = w[1] == "off" ? new Touch[0] : new[] { new Touch {
                    position = new Vector2(float.Parse(w[1], Inv), float.Parse(w[2], Inv)),
                    deltaPosition = new Vector2(float.Parse(w[3], Inv), float.Parse(w[4], Inv)) } };
                break;
            case "slide":
                // The slider's name is joined like an axis name and is looked up through Active,
                // so the named object has to be active.
                Active(string.Join(" ", w, 1, w.Length - 2)).GetComponent<Slider>().value = float.Parse(w[w.Length - 1], Inv);
                break;
            case "call":
                // A fourth word becomes the single argument; any words after it are ignored.
                Call(w[1], w[2], w.Length > 3 ? w[3] : null);
                break;
            case "show":
                // With a name, one object is described whether it is active or not; without one,
                // the scene's visible texts, sliders and images are listed.
                Console.WriteLine(w.Length > 1 ? Show(string.Join(" ", w, 1, w.Length - 1)) : Show());
                break;
            case "quit":
                Engine.quit = true;
                break;
            default:
                // An unknown command prints the list of commands.
                Console.WriteLine("commands: frames N | key NAME down|up | axis NAME VALUE | touch X Y DX DY | touch off | slide NAME VALUE | call OBJECT METHOD [ARG] | show [NAME] | quit");
                break;
        }
    }

    /// <summary>
    /// A null result becomes an exception that names the object, and Main prints it as an error
    /// line.
    /// </summary>
    static GameObject Active(string name) { return GameObject.Find(name) ?? throw new Exception("no active object " + name); }

    /// <summary>What a button or event does: a public method of a component of the named object.</summary>
    public static void Call(string objectName, string method, string arg)
    {
        // With no argument only parameterless methods match; with one, only methods taking exactly
        // one parameter.
        GameObject go = Active(objectName);
        foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
            foreach (MethodInfo m in b.GetType().GetMethods())
            {
                // Components are tried in GetComponents order and their public methods in
                // reflection order; the first name and parameter count that match is invoked, and
                // later matches are never reached.
                if (m.Name != method || m.GetParameters().Length != (arg == null ? 0 : 1)) continue;
                // The text argument is converted to the parameter's type by Arg before the call.
                m.Invoke(b, arg == null ? null : new[] { Arg(arg, m.GetParameters()[0].ParameterType) });
                return;
            }
        // Reached only when no component of the object has a matching method.
        throw new Exception(objectName + " has no method " + method);
    }

    /// <summary>
    /// int and float are read with the invariant culture and string is passed as typed; any other
    /// type takes the argument as the name of an active object and passes that object, or its
    /// component whose type name matches, so a Slider parameter with "SliderHealth" gets that
    /// object's Slider.
    /// </summary>
    static object Arg(string arg, System.Type type)
    {
        if (type == typeof(int)) return int.Parse(arg, Inv);
        if (type == typeof(float)) return float.Parse(arg, Inv);
        if (type == typeof(string)) return arg;
        GameObject go = Active(arg);
        return type == typeof(GameObject) ? go : (object)go.GetComponent(type.Name);
    }

    public static string Show()
    {
        string s = "scene " + Application.loadedLevelName;
        foreach (GameObject go in Engine.Scene())
        {
            // Objects under a hidden parent are skipped as well, because activeInHierarchy counts
            // the parents.
            if (!go.activeInHierarchy) continue;
            // Line breaks in the text become spaces so that each object keeps to one output line.
            if (go.GetComponent<Text>() is Text t && t.enabled) s += "\n  " + go.name + ": " + t.text.Replace("\n", " ");
            // "0.##" keeps at most two decimals: a value of 0.5 out of 1 prints as "0.5/1".
            if (go.GetComponent<Slider>() is Slider sl) s += "\n  " + go.name + ": " + sl.value.ToString("0.##", Inv) + "/" + sl.maxValue.ToString("0.##", Inv);
            // " off" marks an image whose object also holds a Button that is not interactable.
            if (go.GetComponent<Image>() is Image im && im.enabled) s += "\n  " + go.name + ": fill " + im.fillAmount.ToString("0.##", Inv) + (go.GetComponent<Button>() is Button b && !b.interactable ? " off" : "");
        }
        return s;
    }

    public static string Show(string name)
    {
        // The first object with exactly that name is described, active or not.
        foreach (GameObject go in Engine.Scene())
            if (go.name == name)
            {
                string s = name + " at " + go.transform.position + (go.activeInHierarchy ? " active" : " inactive");
                foreach (AudioSource a in go.GetComponents<AudioSource>())
                    if (a.isPlaying) s += "\n  playing " + a.clip.name + " volume " + a.volume.ToString("0.##", Inv);
                return s;
            }
        return "no object " + name;
    }
}
