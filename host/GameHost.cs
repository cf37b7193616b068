// Stands in for the Unity player loop and its event system: boots the game and feeds it frames, clicks, drags, touches and keys.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Drives the game from text commands: the constructor boots the first scene, Do runs one command,
/// and each input command delivers its events and then advances the engine by frames. Everything
/// the engine logs is collected into the text that Do returns.
/// </summary>
public class GameHost
{
    /// <summary>
    /// Seconds per engine step as Wait counts them: 0.5 s is 25 steps.
    /// </summary>
    const float Frame = 0.02f;
    /// <summary>
    /// A local or anchored x or y exactly equal to this marks an object as off-screen; IsParked
    /// compares for equality, so -9999 is not parked.
    /// </summary>
    const float Parked = -10000f;
    /// <summary>
    /// Largest per-frame move of a drag along its longer axis, in pixels.
    /// </summary>
    const float DragStep = 20f;

    /// <summary>
    /// Collects the host's own messages and, through Engine.Log, every engine log line; Do empties
    /// it after each command.
    /// </summary>
    readonly StringBuilder output = new StringBuilder();
    Vector2 touchPos;

    public bool Quit { get; private set; }

    public GameHost(string saveDir)
    {
        Engine.Reset();
        // Routing the log into the same buffer keeps engine lines and host messages in the order
        // they happened.
        Engine.Log = line => output.AppendLine(line);
        string save = Path.GetFullPath(saveDir);
        Directory.CreateDirectory(save);
        Engine.PersistentDataPath = save;
        // Assets are read from the StreamingAssets folder beside Game.csproj, so the host must run
        // from a build below the project folder.
        Engine.StreamingAssetsPath = Path.Combine(RepoRoot(), "StreamingAssets");
        // The scene and prefab tables are filled before the first scene is loaded by name.
        HomeTables.Register();
        PlayTables.Register();
        Engine.LoadFirstScene("InitScene");
    }

    static string RepoRoot()
    {
        // Climbs from the build folder toward the file system root; the first folder holding
        // Game.csproj wins, and reaching the root without one throws.
        for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
        {
            if (File.Exists(Path.Combine(dir.FullName, "Game.csproj")))
                return dir.FullName;
        }
        throw new DirectoryNotFoundException("no Game.csproj above " + AppContext.BaseDirectory);
    }

    /// <summary>
    /// The object at PATH, one name a step from a root: NAME#N is the N-th active one of that name, in the order
    /// `show` lists them; a bare NAME the first of that name that is active and on screen, else the first.
    /// </summary>
    public GameObject Find(string path)
    {
        // Every root is a candidate for the first step; each later step searches only the children
        // of the object picked before it.
        List<Transform> level = new List<Transform>();
        foreach (GameObject root in Engine.Roots)
            level.Add(root.transform);
        Transform found = null;
        foreach (string step in path.Split('/'))
        {
            found = Pick(level, step);
            // One failed step ends the search with null, so "A/B/C" needs A and B to resolve
            // first.
            if (found == null)
                return null;
            level.Clear();
            for (int i = 0; i < found.childCount; i++)
                level.Add(found.GetChild(i));
        }
        return found.gameObject;
    }

    static Transform Pick(List<Transform> level, string step)
    {
        // A '#' at index 0 is not taken as a suffix, and LastIndexOf makes "a#b#2" the name "a#b"
        // with number 2.
        int hash = step.LastIndexOf('#');
        int n = 0;
        // NumberStyles.None accepts digits only, so "x#-1", "x#0" and "x#two" keep the whole step,
        // '#' included, as the name to match.
        if (hash > 0 && int.TryParse(step.Substring(hash + 1), NumberStyles.None, CultureInfo.InvariantCulture, out n) && n > 0)
            step = step.Substring(0, hash);
        List<Transform> named = level.FindAll(t => t != null && t.gameObject.name == step);
        if (n > 0)
        {
            // Numbered picks count only active objects, on screen or not: with siblings item
            // (inactive), item, item, "item#2" is the third sibling.
            named = named.FindAll(t => t.gameObject.activeSelf);
            return n <= named.Count ? named[n - 1] : null;
        }
        // A bare name prefers an active, on-screen object but falls back to the first match even
        // if inactive or parked, so Refusal can then say why it cannot be used.
        return named.Find(t => t.gameObject.activeSelf && !IsParked(t)) ?? (named.Count > 0 ? named[0] : null);
    }

    /// <summary>
    /// Runs one command and returns what it printed, with the log lines written since the last call.
    /// </summary>
    public string Do(string commandLine)
    {
        // Null separators split on any whitespace and empty entries are dropped, so a null or
        // blank line gives an empty array and then the usage text.
        string[] a = (commandLine ?? "").Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        // A throw from the game or the host becomes one output line, so a failing command still
        // returns the log written before it.
        try
        {
            Run(a);
        }
        catch (Exception e)
        {
            output.AppendLine("host error: " + e.GetType().Name + ": " + e.Message);
        }
        // Quit also follows a quit the game requested itself.
        if (Engine.QuitRequested)
            Quit = true;
        string result = output.ToString();
        output.Clear();
        return result;
    }

    void Run(string[] a)
    {
        // The command word is matched in any case; an empty line gives the empty command and falls
        // to usage.
        string cmd = a.Length > 0 ? a[0].ToLowerInvariant() : "";
        // A wrong argument count or an unparsable number drops to the usage line instead of
        // running part of a command.
        if (cmd == "wait" && a.Length == 2 && TryFloat(a[1], out float s))
            Wait(s);
        else if (cmd == "click" && a.Length == 2)
            Click(a[1]);
        else if (cmd == "drag" && a.Length == 4 && TryFloat(a[2], out float dx) && TryFloat(a[3], out float dy))
            Drag(a[1], dx, dy);
        else if (cmd == "touch" && a.Length == 3 && TryFloat(a[1], out float x) && TryFloat(a[2], out float y))
        {
            touchPos = new Vector2(x, y);
            // Touch commands go to EasyTouch directly, with no object lookup or refusal checks,
            // then run one frame.
            EasyTouch.RaiseDown(touchPos);
            Step();
        }
        else if (cmd == "move" && a.Length == 3 && TryFloat(a[1], out float mx) && TryFloat(a[2], out float my))
        {
            touchPos = new Vector2(mx, my);
            EasyTouch.RaiseMove(touchPos);
            Step();
        }
        else if (cmd == "up" && a.Length == 1)
        {
            EasyTouch.RaiseUp();
            Step();
        }
        else if (cmd == "key" && a.Length == 2 && a[1].ToLowerInvariant() == "escape")
        {
            Engine.PressKey(KeyCode.Escape);
            Step();
        }
        else if (cmd == "show" && a.Length <= 2)
            Show(a.Length == 2 ? a[1] : null);
        else if (cmd == "quit" && a.Length == 1)
            Quit = true;
        else
            output.AppendLine("usage: wait S | click PATH | drag PATH DX DY | touch X Y | move X Y | up | key escape | show [PATH] | quit");
    }

    static bool TryFloat(string s, out float f)
    {
        // Invariant culture makes "0.5" parse the same on every machine; "0,5" fails.
        return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f);
    }

    void Step()
    {
        // Once the game has asked to quit, no further frames run.
        if (!Engine.QuitRequested)
            Engine.Step();
    }

    void Wait(float seconds)
    {
        // Math.Round rounds halves to even: 0.03 s is 1.5 steps and runs 2, 0.01 s is 0.5 and runs
        // none, and a negative time runs none.
        int frames = (int)Math.Round(seconds / Frame);
        // The quit check stops a long wait on the frame the game asks to quit.
        for (int i = 0; i < frames && !Engine.QuitRequested; i++)
            Engine.Step();
    }

    // ---- pointer events, delivered as the event system would, then one frame runs ----

    void Click(string path)
    {
        GameObject go = Find(path);
        // Refusal judges the found object itself, while the target may be an ancestor that holds
        // the handler.
        string why = Refusal(go, path);
        GameObject target = go == null ? null : Target(go, c => c is Button || c is IPointerClickHandler || c is IPointerDownHandler || c is IPointerUpHandler);
        if (why == null && target == null)
            why = "nothing to click at " + path;
        if (why == null)
        {
            Button button = Comp<Button>(target);
            // Target accepts a disabled Button, so a switched-off button is reported here instead
            // of as nothing to click.
            if (button != null && (!button.enabled || !button.interactable))
                why = "refused: the button at " + path + " is not interactable";
        }
        if (why != null)
        {
            output.AppendLine(why);
            return;
        }
        PointerEventData data = NewEventData();
        data.clickTime = Time.realtimeSinceStartup;
        // Down, up and click go to all handlers in that order, each phase listing the handlers
        // afresh, so one added or disabled by an earlier phase is seen.
        foreach (Component c in Handlers(target))
            if (c is IPointerDownHandler h) h.OnPointerDown(data);
        foreach (Component c in Handlers(target))
            if (c is IPointerUpHandler h) h.OnPointerUp(data);
        foreach (Component c in Handlers(target))
            if (c is IPointerClickHandler h) h.OnPointerClick(data);
        // The Button sits outside the handler phases and fires its onClick once, after them.
        Button b = Comp<Button>(target);
        if (b != null)
            b.onClick.Invoke();
        // One frame follows, so work the click starts gets its first update before the command
        // returns.
        Step();
    }

    void Drag(string path, float dx, float dy)
    {
        GameObject go = Find(path);
        string why = Refusal(go, path);
        GameObject target = go == null ? null : Target(go, c => c is IDragHandler || c is IBeginDragHandler || c is IEndDragHandler);
        if (why == null && target == null)
            why = "nothing to drag at " + path;
        if (why != null)
        {
            output.AppendLine(why);
            return;
        }
        // A drag arrives as one event a frame, each moving at most DragStep pixels, as a finger would.
        int steps = Math.Max(1, (int)Math.Ceiling(Math.Max(Math.Abs(dx), Math.Abs(dy)) / DragStep));
        PointerEventData data = NewEventData();
        data.delta = Vector2.zero;
        foreach (Component c in Handlers(target))
            if (c is IBeginDragHandler h) h.OnBeginDrag(data);
        // A drag of 50, -10 takes ceil(50 / 20) = 3 steps of about (16.67, -3.33) each; a zero
        // drag still runs one step with zero delta.
        for (int i = 0; i < steps; i++)
        {
            data.delta = new Vector2(dx / steps, dy / steps);
            // Position starts where the new event data puts it and accumulates each delta, so a
            // handler reading it sees the total moved so far.
            data.position += data.delta;
            foreach (Component c in Handlers(target))
                if (c is IDragHandler h) h.OnDrag(data);
            // Each step is its own frame, so a drag of n steps runs n + 1 frames, counting the one
            // after the end.
            Step();
        }
        // End-drag gets a zero delta; the distance moved is in position.
        data.delta = Vector2.zero;
        foreach (Component c in Handlers(target))
            if (c is IEndDragHandler h) h.OnEndDrag(data);
        Step();
    }

    static PointerEventData NewEventData()
    {
        return new PointerEventData(null);
    }

    /// <summary>
    /// Null when the object can take the pointer, else the line that says why not.
    /// </summary>
    static string Refusal(GameObject go, string path)
    {
        // Checks run in this order and only the first failure is reported.
        if (go == null)
            return "no object at " + path;
        if (!go.activeInHierarchy)
            return "refused: " + path + " is inactive";
        // A parked ancestor makes the object off-screen just as its own parked position does.
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            if (IsParked(t))
                return "refused: " + path + " is off-screen";
        }
        // Only the object's own Image is checked; a switched-off Image on an ancestor does not
        // refuse.
        Image image = Comp<Image>(go);
        if (image != null && !image.enabled)
            return "refused: the image at " + path + " is off";
        return null;
    }

    static bool IsParked(Transform t)
    {
        Vector3 p = t.localPosition;
        if (p.x == Parked || p.y == Parked)
            return true;
        // UI objects count as parked by either their local or their anchored position.
        RectTransform rt = Comp<RectTransform>(t.gameObject);
        if (rt != null)
        {
            Vector2 a = rt.anchoredPosition;
            if (a.x == Parked || a.y == Parked)
                return true;
        }
        return false;
    }

    /// <summary>
    /// The object itself, or its nearest ancestor, that has an enabled component the event goes to.
    /// </summary>
    static GameObject Target(GameObject go, Func<Component, bool> takes)
    {
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            foreach (Component c in t.gameObject.GetComponents<Component>())
            {
                // A disabled Behaviour does not take the event, except a Button, so Click can
                // report it as not interactable.
                if (c != null && takes(c) && (!(c is Behaviour be) || be.enabled || c is Button))
                    return t.gameObject;
            }
        }
        return null;
    }

    /// <summary>
    /// The enabled pointer handlers of the object; the Button is left out, its onClick is invoked apart.
    /// </summary>
    static List<Component> Handlers(GameObject go)
    {
        List<Component> list = new List<Component>();
        foreach (Component c in go.GetComponents<Component>())
        {
            // Selectable covers Button and the other UI controls; their own pointer handling is
            // not driven here.
            if (c == null || c is Selectable)
                continue;
            if (c is Behaviour be && !be.enabled)
                continue;
            list.Add(c);
        }
        return list;
    }

    /// <summary>
    /// GetComponent without the stand-in's lazy adding.
    /// </summary>
    static T Comp<T>(GameObject go) where T : Component
    {
        foreach (Component c in go.GetComponents<Component>())
        {
            if (c is T t)
                return t;
        }
        return null;
    }

    // ---- the screen ----

    void Show(string path)
    {
        if (path == null)
        {
            // Roots are copied before listing so the loop works on a fixed set.
            foreach (GameObject root in new List<GameObject>(Engine.Roots))
                ShowTree(root.transform, 0);
            return;
        }
        GameObject go = Find(path);
        if (go == null)
            output.AppendLine("no object at " + path);
        else if (!go.activeInHierarchy)
            output.AppendLine(path + " is inactive");
        else
            ShowTree(go.transform, 0);
    }

    void ShowTree(Transform t, int depth)
    {
        GameObject go = t.gameObject;
        // An inactive object is left out together with all its children.
        if (!go.activeSelf)
            return;
        StringBuilder line = new StringBuilder();
        line.Append(' ', depth * 2).Append(go.name);
        bool parked = IsParked(t);
        // A parked object shows only its name and the mark; its components and children are not
        // listed.
        if (parked)
        {
            output.AppendLine(line.Append(" (off-screen)").ToString());
            return;
        }
        // Components print in their order on the object, after the indented name: an Image with
        // fillAmount 0.35 at depth 2 prints "    exp fill 0.35".
        foreach (Component c in go.GetComponents<Component>())
        {
            // Text shows only when enabled and non-empty, with newlines written as \n so each
            // object stays on one line.
            if (c is Text text && text.enabled && !string.IsNullOrEmpty(text.text))
                line.Append(" \"").Append(text.text.Replace("\n", "\\n")).Append('"');
            else if (c is Image image && image.enabled)
            {
                if (image.sprite != null)
                    line.Append(" <").Append(image.sprite.name).Append('>');
                if (image.fillAmount < 1f)
                    line.Append(" fill ").Append(image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture));
            }
            else if (c is TextMesh mesh && !string.IsNullOrEmpty(mesh.text))
                line.Append(" \"").Append(mesh.text.Replace("\n", "\\n")).Append('"');
            else if (c is SpriteRenderer sr && sr.enabled)
            {
                if (sr.sprite != null)
                    line.Append(" <").Append(sr.sprite.name).Append('>');
                // A SpriteRenderer outside any canvas also shows its world position and scale.
                if (!UnderCanvas(t))
                    line.Append(World(t));
            }
            else if (c is Slider slider)
                line.Append(" [").Append(slider.value.ToString("0.##", CultureInfo.InvariantCulture)).Append('/')
                    .Append(slider.maxValue.ToString("0.##", CultureInfo.InvariantCulture)).Append(']');
        }
        output.AppendLine(line.ToString());
        for (int i = 0; i < t.childCount; i++)
            ShowTree(t.GetChild(i), depth + 1);
    }

    static bool UnderCanvas(Transform t)
    {
        // Starts from the object itself, so an object carrying a Canvas counts as under one.
        for (; t != null; t = t.parent)
        {
            if (Comp<Canvas>(t.gameObject) != null)
                return true;
        }
        return false;
    }

    /// <summary>
    /// " at X,Y" in world units, and " scale X" where the x scale is not 1.
    /// </summary>
    static string World(Transform t)
    {
        // World position, not local, with two decimals: " at 1.50,-2.00 scale 0.5".
        Vector3 p = t.position;
        string s = " at " + p.x.ToString("0.00", CultureInfo.InvariantCulture) + "," + p.y.ToString("0.00", CultureInfo.InvariantCulture);
        if (t.localScale.x != 1f)
            s += " scale " + t.localScale.x.ToString("0.##", CultureInfo.InvariantCulture);
        return s;
    }
}
