// The start: does the host's part of Unity. Sets the project settings, registers the scenes, loads
// scene 0 and then reads commands from standard input, one a line, until its end or
// Application.Quit. `--data DIR` (or GAME_DATA_PATH) sets the persistent data path.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Main reads settings and then commands, Run parses one command and drives Host and Input, and
/// Click, Show and Roots reach into the live scene by name and by reflection.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        // With "--data" as the last argument there is no value after it, so the flag is ignored
        // and GAME_DATA_PATH is read instead: args {"--data"} gives flag 0, and 0 + 1 < 1 is
        // false.
        int flag = Array.IndexOf(args, "--data");
        string data = flag >= 0 && flag + 1 < args.Length ? args[flag + 1] : Environment.GetEnvironmentVariable("GAME_DATA_PATH");
        // An unset or empty value keeps the default persistent data path, which is where SaveLoad
        // keeps its file.
        if (!string.IsNullOrEmpty(data)) Application.persistentDataPath = data;
        Start();
        string line;
        // QuitRequested is checked before ReadLine, so after a command that quits, no further line
        // is consumed.
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
            Console.Write(Run(line));
    }

    public static void Start()
    {
        Host.QuitRequested = false;
        Scenes.Register();
        Host.Load(0);
    }

    /// <summary>
    /// Invariant culture makes "0.5" parse the same on every machine; "0,5" throws FormatException,
    /// which Run reports as unreadable.
    /// </summary>
    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
    static KeyCode Key(string s)
    {
        if (!char.IsLetter(s[0])) throw new ArgumentException(s); // a number would pass as a key's index
        // The name is matched ignoring case, so "space" and "Space" both give KeyCode.Space; an
        // unknown name throws ArgumentException.
        return (KeyCode)Enum.Parse(typeof(KeyCode), s, true);
    }

    // Runs one command; returns what it prints.
    public static string Run(string line)
    {
        // Empty entries are dropped, so "frames   10" gives two words; only spaces separate words,
        // and a blank line gives no words and prints nothing.
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return "";
        try
        {
            switch (w[0])
            {
                case "frames":
                    // A frame that requests quit ends the loop early, and the remaining frames are
                    // not run.
                    for (int i = 0; i < int.Parse(w[1]) && !Host.QuitRequested; i++) Host.Frame();
                    return "";
                case "hold": Input.Hold(Key(w[1]), true); return "";
                case "release": Input.Hold(Key(w[1]), false); return "";
                case "press":
                    Input.Hold(Key(w[1]), true);
                    Host.Frame();
                    Input.Hold(Key(w[1]), false);
                    return "";
                case "mouse": Input.mousePosition = new Vector3(Number(w[1]), Number(w[2]), 0); return "";
                case "scroll":
                    Input.Scroll(Number(w[1]));
                    Host.Frame();
                    return "";
                case "click": Click(w[1], w[2], w.Length > 3 ? w[3] : null); return "";
                case "load": Host.Load(int.Parse(w[1])); return "";
                case "screen": Screen.SetResolution(int.Parse(w[1]), int.Parse(w[2]), false); return "";
                case "seed": UnityEngine.Random.InitState(int.Parse(w[1])); return "";
                // With arguments, the whole rest of the trimmed line after "show " is the name, so
                // names with spaces work: "show Main Camera" looks up "Main Camera".
                case "show": return w.Length == 1 ? Roots() : Show(line.Trim().Substring(5).Trim());
            }
            Console.Error.WriteLine("unknown command: " + w[0]);
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
        {
            // Missing words, malformed numbers and unknown key names end here; any other exception
            // leaves Run.
            Console.Error.WriteLine("cannot read: " + line);
        }
        return "";
    }

    // What a UI control wired in the scene does: calls METHOD on the component of OBJECT that has it.
    // A button handed in as ARG (a level's) is the one clicked: one that is not interactable does nothing.
    static void Click(string name, string method, string arg)
    {
        // The argument is looked up as a Button only when one is given; a name that is no object,
        // or an object with no Button, leaves button null and the call goes ahead.
        UnityEngine.UI.Button button = arg == null ? null : Named(arg)?.GetComponent<UnityEngine.UI.Button>();
        if (button != null && !button.interactable)
        {
            Console.Error.WriteLine(arg + " is not interactable");
            return;
        }
        // The target is found with GameObject.Find alone, which finds only active objects, unlike
        // the Named lookup used for the argument.
        GameObject go = GameObject.Find(name);
        foreach (Component c in go == null ? new Component[0] : go.GetComponents<Component>())
        {
            // Components are tried in order, and the first whose type has a public instance method
            // of that name is the one called.
            MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance);
            if (m == null) continue;
            ParameterInfo[] ps = m.GetParameters();
            // A parameterless method is invoked with no arguments; otherwise the first parameter's
            // value is built from ARG by Argument.
            object[] values = ps.Length == 0 ? null : new[] { Argument(ps[0].ParameterType, arg) };
            // An exception thrown inside the method is logged through Debug.LogException rather
            // than passed on, so the command loop keeps running.
            try { m.Invoke(c, values); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return;
        }
        Console.Error.WriteLine("nothing active named " + name + " has " + method);
    }

    static object Argument(Type type, string arg)
    {
        if (type == typeof(bool)) return bool.Parse(arg);
        // Other primitives pass through float: "3" becomes 3f and then int 3; Convert rounds to
        // even, so "2.5" gives 2.
        if (type.IsPrimitive) return Convert.ChangeType(Number(arg), type, CultureInfo.InvariantCulture);
        // Any other type is read as a named object: the first of its components that is an
        // instance of the parameter type, or null if none is.
        GameObject go = Named(arg);
        return go == null ? null : go.GetComponent<Component>() == null ? null : go.GetComponents<Component>().FirstOrDefault(type.IsInstanceOfType);
    }

    static GameObject Named(string name)
    {
        return GameObject.Find(name) ?? Host.Objects.FirstOrDefault(g => g.name == name);
    }

    static string Roots()
    {
        var sb = new StringBuilder("scene " + Application.loadedLevelName + " timeSinceLevelLoad=" + Time.timeSinceLevelLoad.ToString("0.00", CultureInfo.InvariantCulture)
            + " timeScale=" + Time.timeScale.ToString(CultureInfo.InvariantCulture) + Environment.NewLine);
        Game g = Game.current;
        if (g != null)
            sb.AppendLine("saved game: sfxVol=" + g.sfxVol + " musicVol=" + g.musicVol + " ShowTooltips=" + g.ShowTooltips + " lastLevelWon=" + g.lastLevelWon
                + " unlocked=" + string.Join(",", g.levelsUnlocked) + " won=" + string.Join(",", g.levelsWon) + " hearted=" + string.Join(",", g.levelsHearted)
                + " times=" + string.Join(",", g.levelTimes.Select(t => t.ToString("0.00", CultureInfo.InvariantCulture))));
        float sfx, music;
        // Both mixer parameters must be readable; if either read fails, the mixer line is left
        // out.
        if (Scenes.mixer.GetFloat("SFXvol", out sfx) && Scenes.mixer.GetFloat("MusicVol", out music))
            sb.AppendLine("mixer: SFXvol=" + sfx + " MusicVol=" + music);
        foreach (GameObject go in Host.Objects)
            if (go.transform.parent == null && go.activeInHierarchy) sb.AppendLine(go.name + " " + go.transform.position);
        return sb.ToString();
    }

    static string Show(string name)
    {
        GameObject go = Named(name);
        // An unknown name is reported in the command's own output, not on standard error.
        if (go == null) return "no object named " + name + Environment.NewLine;
        var sb = new StringBuilder();
        Show(go, "", sb);
        return sb.ToString();
    }

    static void Show(GameObject go, string indent, StringBuilder sb)
    {
        // Only the z Euler angle is printed, with at most one decimal; position is in world space,
        // scale is local.
        sb.AppendLine(indent + go.name + " active=" + go.activeSelf + " position=" + go.transform.position
            + " angle=" + go.transform.eulerAngles.z.ToString("0.#", CultureInfo.InvariantCulture) + " scale=" + go.transform.localScale);
        foreach (Component c in go.GetComponents<Component>())
        {
            // A plain Transform is skipped because the line above already shows it; a
            // RectTransform is listed with its members.
            if (c is Transform && !(c is RectTransform)) continue;
            sb.Append(indent + "  " + c.GetType().Name + ":");
            // Walks from the component's own type up through its base types, stopping at Component
            // or Transform, and lists only the members each type declares itself.
            for (Type t = c.GetType(); t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                    Value(sb, f.Name, () => f.GetValue(c), f.FieldType);
                foreach (PropertyInfo p in t.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                    if (p.GetIndexParameters().Length == 0) Value(sb, p.Name, () => p.GetValue(c), p.PropertyType);
            }
            sb.AppendLine();
        }
        for (int i = 0; i < go.transform.childCount; i++) Show(go.transform.GetChild(i).gameObject, indent + "  ", sb);
    }

    static void Value(StringBuilder sb, string name, Func<object> get, Type type)
    {
        // Only these types are printed; a member of any other type is left out silently, and Unity
        // objects are printed by name.
        bool simple = type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(Vector2)
            || type == typeof(Vector3) || type == typeof(Color) || type == typeof(Vector2[]) || typeof(Object).IsAssignableFrom(type);
        if (!simple) return;
        object v;
        // A getter that throws reaches here wrapped by reflection in TargetInvocationException,
        // and the member is then skipped.
        try { v = get(); }
        catch (TargetInvocationException) { return; }
        // Floats get at most three decimals: 1.23456 prints as 1.235, and 2f prints as 2.
        if (v is float f) v = f.ToString("0.###", CultureInfo.InvariantCulture);
        if (v is Vector2[] points) v = points.Length + " points";
        if (v is Mesh m) v = m.vertices.Length + " vertices, " + m.triangles.Length / 3 + " triangles, " + m.uv.Length + " uv";
        // Strings containing a space are quoted so they read as one value, with newlines flattened
        // to spaces.
        if (v is string s && s.Contains(' ')) v = "\"" + s.Replace(Environment.NewLine, " ") + "\"";
        // A Unity object that tests false, as a destroyed one does, prints as null; so does a null
        // reference.
        sb.Append(" " + name + "=" + (v is Object o ? (o ? o.name : "null") : v ?? "null"));
    }
}
