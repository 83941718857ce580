// The host: plays the engine's part for the game. It registers the scenes, opens Boot, and reads
// commands, one a line: scene, wait, click, key, call, show, quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Set by the quit command or by the application quitting event; Main checks it before reading
    /// each line, so reading stops once the current command has finished.
    /// </summary>
    public static bool Quit;

    /// <summary>Registers every scene builder and opens Boot.</summary>
    public static void Start()
    {
        Quit = false;
        // Removing the handler before adding it keeps OnQuit registered once, even when Start runs
        // more than once.
        Application.quitting -= OnQuit;
        Application.quitting += OnQuit;
        // The scene builders are registered before the first load, so Boot, the scene opened here,
        // is among them.
        Scenes.RegisterAll();
        SceneManager.LoadScene("Boot");
    }

    static void OnQuit() { Quit = true; }

    public static void Main()
    {
        Start();
        string line;
        // Reading also ends at end of input, where Console.ReadLine returns null.
        while (!Quit && (line = Console.ReadLine()) != null)
            Execute(line);
    }

    /// <summary>Runs one command line; errors print a line and the host goes on.</summary>
    public static void Execute(string line)
    {
        var args = Tokens(line);
        // Blank or whitespace-only lines give no tokens and are skipped.
        if (args.Count == 0) return;
        try
        {
            // A command missing its argument, such as a bare "scene", fails on args[1]; the catch
            // below prints that as an error line.
            switch (args[0])
            {
                case "scene": SceneManager.LoadScene(args[1]); break;
                // The invariant culture makes "0.5" read the same under any system locale.
                case "wait": Simulation.Run(float.Parse(args[1], CultureInfo.InvariantCulture)); break;
                // Key names match ignoring case, so "space" gives KeyCode.Space; one simulation
                // step follows the press.
                case "key": Input.Press((KeyCode)Enum.Parse(typeof(KeyCode), args[1], true)); Simulation.Step(); break;
                case "click": Click(Find(args[1])); break;
                case "call": Call(args.Skip(1).ToList()); break;
                case "show": Show(args.Count > 1 ? Find(args[1]) : null); break;
                case "quit": Quit = true; break;
                default: Console.WriteLine("unknown command: " + args[0]); break;
            }
        }
        catch (Exception e)
        {
            // Reflection wraps exceptions thrown inside an invoked method in
            // TargetInvocationException; printing the inner one shows the method's own message.
            Console.WriteLine("error: " + (e is TargetInvocationException t ? t.InnerException : e).Message);
        }
    }

    /// <summary>
    /// Splitting on quotes puts the quoted text at odd indexes, kept whole; even parts split on
    /// spaces and tabs. Example: `call A.B "x y" 3` gives parts "call A.B ", "x y", " 3" and so the
    /// tokens call, A.B, x y, 3.
    /// </summary>
    static List<string> Tokens(string line)
    {
        var list = new List<string>();
        var parts = line.Trim().Split('"');
        for (int i = 0; i < parts.Length; i++)
        {
            if (i % 2 == 1) list.Add(parts[i]);
            else list.AddRange(parts[i].Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries));
        }
        return list;
    }

    /// <summary>A '/'-separated path of names from a root; a number selects a child by index where no child has that name.</summary>
    public static GameObject Find(string path, bool quiet = false)
    {
        var parts = path.Split('/');
        var roots = Simulation.Roots.ToList();
        // The first name is looked for among active roots only; a number falls back to an index
        // into all roots in Simulation.Roots order.
        Transform t = roots.Where(g => g.activeInHierarchy && g.name == parts[0]).Select(g => g.transform).FirstOrDefault();
        if (t == null && int.TryParse(parts[0], out var r) && r < roots.Count) t = roots[r].transform;
        for (int i = 1; i < parts.Length && t != null; i++)
        {
            var next = t.Find(parts[i]);
            // A name wins over an index: in "Canvas/Board/0", a child named "0" is taken before
            // Board's first child.
            if (next == null && int.TryParse(parts[i], out var index) && index < t.childCount) next = t.GetChild(index);
            t = next;
        }
        // With quiet set, a missing object gives null instead of an error.
        if (t == null && !quiet) throw new Exception("no object " + path);
        return t == null ? null : t.gameObject;
    }

    /// <summary>
    /// Button comes first, then Toggle, then any IPointerClickHandler components, so an object with
    /// several takes only the first kind found.
    /// </summary>
    static void Click(GameObject go)
    {
        if (!go.activeInHierarchy) throw new Exception(go.name + " is inactive");
        var button = go.GetComponent<Button>();
        var toggle = go.GetComponent<Toggle>();
        var handlers = go.GetComponents<IPointerClickHandler>();
        if (button != null)
        {
            // A Button needs both interactable and an enabled component; a Toggle is checked for
            // interactable only.
            if (!button.interactable || !button.enabled) throw new Exception(go.name + " is not interactable");
            button.onClick.Invoke();
        }
        else if (toggle != null)
        {
            if (!toggle.interactable) throw new Exception(go.name + " is not interactable");
            toggle.isOn = !toggle.isOn;
        }
        else if (handlers.Length > 0)
            foreach (var h in handlers) h.OnPointerClick(new PointerEventData(null));
        else throw new Exception(go.name + " takes no tap");
    }

    // ---- call ----
    static readonly Assembly[] assemblies = { typeof(GameOverController).Assembly, typeof(GameObject).Assembly, typeof(Host).Assembly };

    /// <summary>
    /// Assemblies are searched in array order. In each, the exact name is tried first, then full
    /// names with '+' read as '.', so "Outer.Inner" finds a nested type, then the bare name of a
    /// top-level type.
    /// </summary>
    static Type FindType(string name)
    {
        foreach (var a in assemblies)
        {
            var t = a.GetType(name) ?? a.GetTypes().FirstOrDefault(x => x.FullName.Replace('+', '.') == name || (x.Name == name && !x.IsNested));
            if (t != null) return t;
        }
        return null;
    }

    /// <summary>
    /// The tokens read as an optional object path, then Type.member.member…, then the arguments.
    /// </summary>
    static void Call(List<string> args)
    {
        object target = null;
        // The first token is a path when it holds a '/', or when it has no dot and the next token
        // has one, as in "GameController GameController.Dig".
        GameObject go = args[0].Contains('/') || (args.Count > 1 && args[1].Contains('.') && !args[0].Contains('.')) ? Find(args[0]) : null;
        if (go != null) args.RemoveAt(0);
        var chain = args[0].Split('.');
        int k = chain.Length - 1;
        Type type = null;
        // Type names are tried from the longest prefix that leaves at least one member. For the
        // chain A.B.C, "A.B" is tried, then "A".
        for (; k >= 1 && type == null; k--) type = FindType(string.Join(".", chain.Take(k)));
        if (type == null) throw new Exception("no type in " + args[0]);
        // The loop decrements k once more after finding the type; adding one back points k at the
        // first member. For A.B.C with A.B found: k goes 2 → 1 → 2, which is C.
        k++;
        if (go != null)
        {
            // With an object, the members are read on its component; without one, only public
            // static members are used.
            target = go.GetComponent(type);
            if (target == null) throw new Exception(go.name + " has no " + type.Name);
        }
        for (int i = k; i < chain.Length; i++)
        {
            bool last = i == chain.Length - 1;
            var flags = BindingFlags.Public | (target == null ? BindingFlags.Static : BindingFlags.Instance);
            var owner = target == null ? type : target.GetType();
            var methods = owner.GetMethods(flags).Where(m => m.Name == chain[i]).ToList();
            // A method can only be the last segment; earlier segments must be properties or
            // fields.
            if (last && methods.Count > 0)
            {
                int n = args.Count - 1;
                // An overload with exactly n parameters is preferred, then one whose required
                // count ≤ n ≤ total. For Foo(int a, int b = 2) and "call X.Foo 5", n = 1, and the
                // values are 5 and 2.
                var m = methods.FirstOrDefault(x => x.GetParameters().Length == n)
                    ?? methods.FirstOrDefault(x => x.GetParameters().Count(p => !p.IsOptional) <= n && x.GetParameters().Length >= n)
                    ?? throw new Exception("no overload of " + chain[i] + " takes " + n + " arguments");
                var values = m.GetParameters().Select((p, j) => j < n ? Parse(args[j + 1], p.ParameterType) : p.DefaultValue).ToArray();
                var result = m.Invoke(target, values);
                if (m.ReturnType != typeof(void)) Console.WriteLine("=> " + Format(result));
                return;
            }
            // When a property and a field share the name, the property is used.
            var prop = owner.GetProperty(chain[i], flags);
            var field = owner.GetField(chain[i], flags);
            if (prop == null && field == null) throw new Exception("no member " + chain[i] + " in " + owner.Name);
            // A final property or field followed by a value is set first; only the first value
            // counts.
            if (last && args.Count > 1)
            {
                var value = Parse(args[1], prop != null ? prop.PropertyType : field.FieldType);
                if (prop != null) prop.SetValue(target, value); else field.SetValue(target, value);
            }
            // The value is read back after setting, so the printed value is what the member now
            // reports.
            target = prop != null ? prop.GetValue(target) : field.GetValue(target);
            if (last) Console.WriteLine("=> " + Format(target));
            else if (target == null) throw new Exception(chain[i] + " is null");
        }
    }

    /// <summary>
    /// Enums take the text after the last dot, ignoring case, so both "KeyCode.Space" and "space"
    /// work. Arrays split on commas and parse each element the same way, so "1,2,3" gives an int[]
    /// and nested arrays can't be written.
    /// </summary>
    static object Parse(string s, Type t)
    {
        if (t == typeof(string)) return s;
        if (t == typeof(int)) return int.Parse(s, CultureInfo.InvariantCulture);
        if (t == typeof(long)) return long.Parse(s, CultureInfo.InvariantCulture);
        if (t == typeof(float)) return float.Parse(s, CultureInfo.InvariantCulture);
        if (t == typeof(bool)) return bool.Parse(s);
        if (t.IsEnum) return Enum.Parse(t, s.Substring(s.LastIndexOf('.') + 1), true);
        if (t.IsArray) return ToArray(s.Split(',').Select(x => Parse(x, t.GetElementType())).ToList(), t.GetElementType());
        // For an object parameter, "7" becomes an int and anything else stays a string.
        if (t == typeof(object)) return int.TryParse(s, out var i) ? (object)i : s;
        if (t == typeof(Vector2) || t == typeof(Vector3))
        {
            var v = s.Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
            // A missing z reads as 0, so "1,2" gives (1, 2, 0); extra numbers are ignored.
            return t == typeof(Vector2) ? (object)new Vector2(v[0], v[1]) : new Vector3(v[0], v[1], v.Length > 2 ? v[2] : 0);
        }
        throw new Exception("cannot read " + t.Name);
    }

    static Array ToArray(List<object> items, Type element)
    {
        // Builds an array of the element type, such as int[], which Invoke needs; a list of object
        // values would not match the parameter.
        var a = Array.CreateInstance(element, items.Count);
        for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
        return a;
    }

    static string Format(object o)
    {
        // Destroyed Unity objects test false through UnityEngine.Object's bool conversion and
        // print as null.
        if (o == null || (o is UnityEngine.Object u && !u)) return "null";
        // Strings are checked before IEnumerable so that they are not printed as a list of
        // characters.
        if (o is string s) return s;
        if (o is System.Collections.IEnumerable e) return "[" + string.Join(", ", e.Cast<object>().Select(Format)) + "]";
        if (o is float f) return f.ToString(CultureInfo.InvariantCulture);
        return o.ToString();
    }

    // ---- show ----
    static void Show(GameObject root)
    {
        var roots = Simulation.Roots.ToList();
        // A root's number is its place in Simulation.Roots, and a child's is its sibling index,
        // the same numbers Find accepts.
        if (root != null) Print(root.transform, 0, root.transform.parent == null ? roots.IndexOf(root) : root.transform.GetSiblingIndex());
        else for (int i = 0; i < roots.Count; i++) if (roots[i].activeSelf && roots[i].hideFlags == HideFlags.None) Print(roots[i].transform, 0, i);
    }

    /// <summary>
    /// Positions are world coordinates shown with up to two decimals. Inactive children and their
    /// subtrees are left out, but the printed indexes still count them.
    /// </summary>
    static void Print(Transform t, int depth, int index)
    {
        var p = t.position;
        var line = new string(' ', depth * 2) + index + " " + t.name +
            string.Format(CultureInfo.InvariantCulture, " ({0:0.##}, {1:0.##})", p.x, p.y) + State(t.gameObject);
        Console.WriteLine(line);
        for (int i = 0; i < t.childCount; i++)
            if (t.GetChild(i).gameObject.activeSelf) Print(t.GetChild(i), depth + 1, i);
    }

    /// <summary>The visible state: text, interactable, isOn, sprite, animation and skin, last trigger, playing.</summary>
    static string State(GameObject go)
    {
        // Entries follow the order of the components on the object.
        var s = new List<string>();
        foreach (var c in go.GetComponents<Component>())
        {
            switch (c)
            {
                case Text x: s.Add("text \"" + x.text + "\""); break;
                case Button x: if (!x.interactable) s.Add("not interactable"); break;
                case Toggle x: s.Add(x.isOn ? "on" : "off"); break;
                case Image x: if (x.sprite) s.Add("sprite " + x.sprite.name); if (x.fillAmount < 1) s.Add("fill " + x.fillAmount.ToString("0.##", CultureInfo.InvariantCulture)); if (!x.enabled) s.Add("image off"); break;
                case SpriteRenderer x: if (x.sprite) s.Add("sprite " + x.sprite.name); if (!x.enabled) s.Add("renderer off"); break;
                case Spine.Unity.SkeletonAnimation x:
                    s.Add("animation " + (x.AnimationName ?? "none") + (x.skeleton.Skin != null ? " skin " + x.skeleton.Skin.Name : "")); break;
                case Animator x: if (x.LastTrigger != null) s.Add("trigger " + x.LastTrigger); if (x.CurrentState != null) s.Add("state " + x.CurrentState); break;
                case AudioSource x: if (x.isPlaying && x.clip) s.Add("playing " + x.clip.name); break;
                case ParticleSystem x: if (x.isPlaying) s.Add("particles playing"); break;
                case Collider2D x: if (!x.enabled) s.Add("collider off"); break;
            }
        }
        // With no entries, nothing is appended to the line.
        return s.Count == 0 ? "" : " [" + string.Join(", ", s) + "]";
    }
}
