/*
 * Runs player commands one line at a time against the live scene. Each line is split into a
 * command word and its arguments, then sent on to one of several actions: delivering server
 * messages, calling component methods by reflection, sending UI clicks, typing into inputs and
 * toggling toggles, pressing keys, waiting, or printing the visible widgets. Objects are looked up
 * by Find, which gathers every object under Engine.Roots and matches on an indexed path, an exact
 * path or a unique name. Most commands end with Engine.Frame, but wait and screen return before
 * it. Screen output goes to the writer passed to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

// The player's commands (README.md): what the person running the program types or scripts.
public class Commands
{
    readonly TextWriter output;

    public Commands(TextWriter output)
    {
        this.output = output;
    }

    public void RunScript(TextReader reader)
    {
        string line;
        // The quit flag is checked before each line, so a line that sets Engine.QuitRequested is
        // the last one run.
        while ((line = reader.ReadLine()) != null && !Engine.QuitRequested)
            Execute(line);
    }

    public void Execute(string line)
    {
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith("#"))
            return;
        // The split gives at most three parts, so for "reply 5 a=1 b=2" words[2] is "a=1 b=2".
        // rest is everything after the command word, which lets single-path commands such as
        // "click My Button" take a path containing spaces.
        string[] words = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        string rest = words.Length > 1 ? line.Substring(line.IndexOf(' ') + 1).Trim() : "";
        switch (words[0])
        {
            case "reply":
                {
                    // Key 100 starts out holding the first argument as an int. Parameters parsed
                    // from the remainder can overwrite it before the message is delivered with
                    // code 200.
                    var data = new Dictionary<byte, object> { { 100, int.Parse(words[1]) } };
                    if (words.Length > 2)
                        foreach (var pair in GameServerStandIn.ParseParameters(words[2]))
                            data[pair.Key] = pair.Value;
                    GameServerStandIn.Deliver(200, data);
                    break;
                }
            case "op":
                GameServerStandIn.Deliver(byte.Parse(words[1]), words.Length > 2 ? GameServerStandIn.ParseParameters(words[2]) : new Dictionary<byte, object>());
                break;
            case "call":
                Call(Find(words[1]), words.Length > 2 ? words[2] : "");
                break;
            case "click":
                // As UICamera: the pressed object is selected (OnSelect), then clicked.
                Find(rest).SendMessage("OnSelect", true, SendMessageOptions.DontRequireReceiver);
                Find(rest).SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                break;
            case "input":
                {
                    // A UIInput takes the typed text; a UIPopupList the picked item.
                    GameObject go = Find(words[1]);
                    string text = words.Length > 2 ? words[2] : "";
                    if (go.GetComponent<UIInput>() != null)
                        go.GetComponent<UIInput>().value = text;
                    else
                        go.GetComponent<UIPopupList>().value = text;
                    break;
                }
            case "toggle":
                {
                    UIToggle toggle = Find(rest).GetComponent<UIToggle>();
                    toggle.value = !toggle.value;
                    break;
                }
            case "key":
                Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest));
                break;
            case "wait":
                // Parsing with the invariant culture makes "0.5" mean half a second under any
                // locale.
                Engine.Run(float.Parse(rest, CultureInfo.InvariantCulture));
                return;
            case "screen":
                Screen(rest.Length > 0 ? Find(rest) : null);
                return;
            default:
                throw new ArgumentException("unknown command: " + words[0]);
        }
        Engine.Frame();
    }

    // A button wired in the scene to a component's public method: "call PATH METHOD args".
    void Call(GameObject go, string text)
    {
        string[] words = text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        string[] args = words.Skip(1).ToArray();
        foreach (Component component in go.GetComponents<Component>())
        {
            // Takes the first component, in GetComponents order, with a public method of that name
            // and argument count. Among its overloads, the first one GetMethods returns with that
            // count is used.
            MethodInfo method = component.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
                .FirstOrDefault(m => m.Name == words[0] && m.GetParameters().Length == args.Length);
            if (method == null)
                continue;
            ParameterInfo[] parameters = method.GetParameters();
            object[] values = new object[args.Length];
            for (int i = 0; i < args.Length; i++)
                values[i] = Convert(args[i], parameters[i].ParameterType);
            // Static methods are invoked with no target object.
            method.Invoke(method.IsStatic ? null : component, values);
            return;
        }
        throw new ArgumentException("no method " + text + " on " + Engine.Path(go));
    }

    /// <summary>
    /// Enums are parsed by name and strings lose every leading and trailing quote, so "\"hi\""
    /// becomes hi. Anything else goes through ChangeType with the invariant culture, so "2.5"
    /// becomes a float 2.5.
    /// </summary>
    static object Convert(string text, Type type)
    {
        if (type.IsEnum)
            return Enum.Parse(type, text);
        if (type == typeof(string))
            return text.Trim('"');
        return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    // PATH is the object's path from the scene root, or a unique object name; active objects first.
    public static GameObject Find(string path)
    {
        List<GameObject> all = new List<GameObject>();
        foreach (GameObject root in Engine.Roots)
            Collect(root, all);
        // PATH#n: the n-th (from 0) object at that path, in scene order (e.g. a table's seats or cards).
        int hash = path.LastIndexOf('#');
        // hash > 0 keeps a path that starts with '#' from being read as indexed. "Seats/Seat#2"
        // returns the third object whose path ends in "Seats/Seat". A suffix that is not a number
        // falls through to the exact-path match.
        if (hash > 0 && int.TryParse(path.Substring(hash + 1), out int n))
            return all.Where(g => Engine.Path(g).EndsWith(path.Substring(0, hash))).ElementAt(n);
        // Sorting descending on activeInHierarchy puts active matches ahead of inactive ones.
        GameObject found = all.Where(g => Engine.Path(g) == path).OrderByDescending(g => g.activeInHierarchy).FirstOrDefault();
        if (found != null)
            return found;
        List<GameObject> named = all.Where(g => g.name == path || Engine.Path(g).EndsWith("/" + path)).ToList();
        // A single active match wins even when inactive objects share the name. Otherwise exactly
        // one match of any state is needed.
        if (named.Count(g => g.activeInHierarchy) == 1)
            return named.First(g => g.activeInHierarchy);
        if (named.Count == 1)
            return named[0];
        throw new ArgumentException(named.Count == 0 ? "no object " + path : "more than one object " + path);
    }

    static void Collect(GameObject go, List<GameObject> all)
    {
        // Objects are added depth-first with each parent before its children, and this order is
        // the scene order that PATH#n counts in.
        all.Add(go);
        foreach (Transform child in go.transform)
            Collect(child.gameObject, all);
    }

    // Prints the active widgets below root (or the whole scene), one per line with its path.
    public void Screen(GameObject root)
    {
        foreach (GameObject go in root != null ? new[] { root } : Engine.Roots.ToArray())
            PrintWidgets(go);
    }

    void PrintWidgets(GameObject go)
    {
        // An inactive object skips its whole subtree.
        if (!go.activeInHierarchy)
            return;
        string path = Engine.Path(go);
        foreach (Component c in go.GetComponents<Component>())
        {
            // Each component yields at most one line. A label with empty text or a sprite with no
            // sprite name prints nothing.
            if (c is UILabel label && !string.IsNullOrEmpty(label.text))
                output.WriteLine(path + "  label \"" + label.text + "\"");
            else if (c is UISprite sprite && !string.IsNullOrEmpty(sprite.spriteName))
                output.WriteLine(path + "  sprite " + sprite.spriteName);
            else if (c is UIInput input)
                output.WriteLine(path + "  input \"" + input.value + "\"");
            else if (c is UIToggle toggle)
                output.WriteLine(path + "  toggle " + (toggle.value ? "on" : "off"));
            else if (c is UIPopupList list)
                output.WriteLine(path + "  list \"" + list.value + "\" [" + string.Join(", ", list.items) + "]");
            else if (c is UIButton button)
                output.WriteLine(path + "  button " + (button.isEnabled ? "enabled" : "disabled"));
        }
        foreach (Transform child in go.transform)
            PrintWidgets(child.gameObject);
    }
}
