// The start: does Unity's part and no more. It registers the scene builder as scene 0, loads
// it, steps frames at 30 a second and delivers the commands typed on standard input
// (wait, click, drag, net, show, prefs: see README.md).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Command-line driver: sets up the scene once, then runs one typed command per input line until
/// input ends.
/// </summary>
public static class Program
{
    /// <summary>
    /// One simulated frame in seconds; "wait" divides by it to get a frame count.
    /// </summary>
    public const float FrameTime = 1f / 30f;

    public static void Main(string[] args)
    {
        // Width and height are taken only when at least two arguments are given; otherwise the
        // screen is 1080 by 1920. A non-numeric argument makes int.Parse throw here, outside the
        // loop's catch, so the program ends.
        Start(args.Length > 1 ? int.Parse(args[0]) : 1080, args.Length > 1 ? int.Parse(args[1]) : 1920);
        string line;
        // Reads until end of input. Any exception from a command is printed as "error: " plus its
        // message, and the loop goes on with the next line.
        while ((line = Console.ReadLine()) != null)
        {
            try { Run(line); }
            catch (Exception e) { Console.WriteLine("error: " + e.Message); }
        }
    }

    // The app launched afresh on a screen of that size: scene 0 loaded and its first frame run.
    public static void Start(int width, int height)
    {
        Engine.Reset();
        // This flag is static, so it is cleared here for each fresh launch along with the engine
        // reset.
        AdController.isGameLoaded = false;
        Screen.width = width;
        Screen.height = height;
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        // The screen size and network state are set before the scene is registered and loaded, so
        // scene scripts see them from their first frame.
        SceneManager.Register(0, SceneBuilder.Build);
        SceneManager.LoadScene(0);
        // Runs the first frame with zero elapsed time.
        Engine.Frame(0f);
    }

    public static void Run(string line)
    {
        // Runs of spaces yield no empty words, so a blank line does nothing.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        switch (w[0])
        {
            case "wait":
                // Seconds are rounded to whole frames. "wait 1" gives round(1 / (1/30)) = 30
                // frames, while "wait 0.01" gives round(0.3) = 0 and runs none. The invariant
                // culture makes "0.5" parse the same under any locale.
                for (int i = (int)Math.Round(float.Parse(w[1], CultureInfo.InvariantCulture) / FrameTime); i > 0; i--) Engine.Frame(FrameTime);
                break;
            case "click":
                // The words after the method name become the method's arguments.
                Click(Find(w[1]), w[2], w.Skip(3).ToArray());
                break;
            case "drag":
                Drag(Find(w[1]), float.Parse(w[2], CultureInfo.InvariantCulture));
                break;
            case "net":
                // Any word other than "off" turns the network back on.
                Application.internetReachability = w[1] == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
                break;
            case "show":
                // The roots are copied to a list first, then each is printed with its subtree.
                foreach (GameObject root in Engine.Objects.Where(g => g.transform.parent == null).ToList()) Show(root, "");
                break;
            case "prefs":
                foreach (var p in PlayerPrefs.All) Console.WriteLine(p.Key + " = " + p.Value);
                break;
            default:
                Console.WriteLine("unknown command: " + w[0]);
                break;
        }
    }

    // An object by its name, else by the class of a component it holds; those on the screen first.
    public static GameObject Find(string name)
    {
        // OrderBy puts false before true, so active objects come first, and it is stable, so ties
        // keep Engine.Objects order. With a hidden "Text" listed before a shown one, the shown one
        // is returned.
        var objects = Engine.Objects.OrderBy(g => !g.activeInHierarchy).ToList();
        return objects.FirstOrDefault(g => g.name == name)
            ?? objects.FirstOrDefault(g => g.GetComponents<Component>().Any(c => c.GetType().Name == name))
            ?? throw new ArgumentException("no object " + name);
    }

    static void Click(GameObject target, string method, string[] args)
    {
        // SetActive works even on hidden objects; every other method needs the target to be active
        // in the hierarchy.
        if (method == "SetActive")
        {
            target.SetActive(bool.Parse(args[0]));
            return;
        }
        if (!target.activeInHierarchy)
        {
            Console.WriteLine(target.name + " is not on the screen");
            return;
        }
        foreach (MonoBehaviour c in target.GetComponents<MonoBehaviour>())
        {
            // The first MonoBehaviour with a public instance method of that name and as many
            // parameters as words given is used; components that don't match are skipped.
            MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance);
            if (m == null || m.GetParameters().Length != args.Length) continue;
            // Each word is converted to its parameter's type, so "true" becomes a bool and "3" an
            // int.
            object[] values = m.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
            // DoNotWrapExceptions lets the method's own exception reach Main's catch, so its own
            // message is printed rather than a TargetInvocationException's.
            object result = m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, values, null);
            if (m.ReturnType != typeof(void)) Console.WriteLine(result);
            return;
        }
        Console.WriteLine("no " + method + " on " + target.name);
    }

    /// <summary>
    /// Replays a swipe in order: begin handlers, then the new position, then end handlers.
    /// GarageDragControl reads the position at begin and again at end, so this order matters. With
    /// no ScrollRect on the target, scroll is null and the command ends with an error.
    /// </summary>
    static void Drag(GameObject target, float value)
    {
        foreach (IBeginDragHandler h in target.GetComponents<IBeginDragHandler>()) h.OnBeginDrag(new PointerEventData());
        ScrollRect scroll = target.GetComponent<ScrollRect>();
        if (scroll.horizontal) scroll.horizontalNormalizedPosition = value;
        foreach (IEndDragHandler h in target.GetComponents<IEndDragHandler>()) h.OnEndDrag(new PointerEventData());
    }

    static void Show(GameObject g, string path)
    {
        // Inactive objects and objects with zero x scale are skipped along with their whole
        // subtree. Checking activeSelf is enough because a hidden parent already stops the
        // recursion.
        if (!g.activeSelf || g.transform.localScale.x == 0) return;
        path += "/" + g.name;
        // Text is preferred over TextMeshPro. A label whose alpha is 0 prints as a bare path, as
        // in "/Canvas/Label", while a visible one prints as "/Canvas/Label: text".
        Graphic label = (Graphic)g.GetComponent<Text>() ?? g.GetComponent<TextMeshPro>();
        string text = label == null || label.color.a == 0 ? "" : label is Text t ? t.text : ((TextMeshPro)label).text;
        Console.WriteLine(text == "" ? path : path + ": " + text);
        foreach (Transform child in g.transform) Show(child.gameObject, path);
    }
}
