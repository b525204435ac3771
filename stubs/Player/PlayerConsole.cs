// Stand-in for the Unity player: starts the game as its start scene does and takes typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Framework;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Commands, one a line: "wait N" (N seconds of game time), "click PATH", "screen", "quit".
/// PATH starts with an active panel's name (its UIName) or a scene root's name; the rest is read as
/// transform.Find reads it, "Name[i]" picking the i-th (from 0) of siblings of the same name.
/// </summary>
public class PlayerConsole
{
    /// <summary>Creates the start scene's object with MainEntry and runs one second of game time.</summary>
    public void Start()
    {
        GameObject entry = new GameObject("GameEntry");
        entry.AddComponent<MainEntry>();
        Wait(1f);
    }

    /// <summary>Runs one command; false when the game is over (quit, or the game quit itself).</summary>
    public bool Execute(string line, TextWriter output)
    {
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith("#")) return !Engine.QuitRequested;
        output.WriteLine("> " + line);
        int space = line.IndexOf(' ');
        string command = space < 0 ? line : line.Substring(0, space);
        string arg = space < 0 ? "" : line.Substring(space + 1).Trim();
        try
        {
            switch (command)
            {
                case "wait":
                    if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) Wait(seconds);
                    else output.WriteLine("wait needs a number of seconds");
                    break;
                case "click":
                    Click(arg, output);
                    break;
                case "screen":
                    Screen(output);
                    break;
                case "quit":
                    return false;
                default:
                    output.WriteLine("unknown command: " + command + " (wait N, click PATH, screen, quit)");
                    break;
            }
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
        return !Engine.QuitRequested;
    }

    public void Wait(float seconds)
    {
        Engine.Run(seconds);
    }

    /// <summary>Presses what is at the path: its click handlers (Button, Toggle, ...) and OnMouseUpAsButton
    /// (not through a disabled collider); the mouse button is down in the frame that follows.</summary>
    public void Click(string path, TextWriter output)
    {
        GameObject target = Find(path);
        if (target == null || !target.activeInHierarchy)
        {
            output.WriteLine(target == null ? "no object at " + path : path + " is not active");
            return;
        }
        Engine.PressMouse(target);
        PointerEventData data = new PointerEventData(EventSystem.current);
        PointerClick(target, data);
        Collider2D[] colliders = target.GetComponents<Collider2D>();
        if (colliders.Length == 0 || Array.Exists(colliders, c => c.enabled)) target.SendMessage("OnMouseUpAsButton");
        Engine.Frame();
    }

    /// <summary>Calls the click handlers on the nearest object, from the target up, that has any (as the event system does).</summary>
    static void PointerClick(GameObject target, PointerEventData data)
    {
        for (Transform t = target.transform; t != null; t = t.parent)
        {
            List<IPointerClickHandler> handlers = new List<IPointerClickHandler>();
            foreach (IPointerClickHandler h in t.GetComponents<IPointerClickHandler>())
                if (!(h is Behaviour b) || b.isActiveAndEnabled) handlers.Add(h);
            if (handlers.Count == 0) continue;
            foreach (IPointerClickHandler h in handlers)
            {
                try
                {
                    h.OnPointerClick(data);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            return;
        }
    }

    /// <summary>The active panels in layer order; under each its active texts, buttons and toggles.</summary>
    public void Screen(TextWriter output)
    {
        foreach (GameObject root in Engine.Roots) Walk(root.transform, root.name, false, output);
    }

    static void Walk(Transform t, string path, bool inPanel, TextWriter output)
    {
        if (!t.gameObject.activeInHierarchy) return;
        if (t.GetComponents<PanelBase>().Length > 0)
        {
            if (!inPanel) path = t.name;
            output.WriteLine(inPanel ? "  == " + path : "== " + path + " (" + t.parent?.name + ")");
            inPanel = true;
        }
        if (inPanel)
        {
            foreach (Text text in t.GetComponents<Text>())
                if (text.isActiveAndEnabled) output.WriteLine("  text   " + path + " = " + text.text);
            foreach (Button button in t.GetComponents<Button>())
                if (button.isActiveAndEnabled) output.WriteLine("  button " + path + (button.IsInteractable() ? "" : " (not interactable)"));
            foreach (Toggle toggle in t.GetComponents<Toggle>())
                if (toggle.isActiveAndEnabled) output.WriteLine("  toggle " + path + " = " + (toggle.isOn ? "on" : "off"));
        }
        Dictionary<string, int> seen = new Dictionary<string, int>();
        for (int i = 0; i < t.childCount; i++)
        {
            Transform child = t.GetChild(i);
            seen.TryGetValue(child.name, out int n);
            seen[child.name] = n + 1;
            Walk(child, path + "/" + child.name + (n > 0 ? "[" + n + "]" : ""), inPanel, output);
        }
    }

    /// <summary>The object at a click path, creating nothing.</summary>
    static GameObject Find(string path)
    {
        string[] parts = path.Split('/');
        Transform cur = FindPanel(parts[0]);
        if (cur == null)
            foreach (GameObject root in Engine.Roots)
                if (root.name == parts[0] && root.activeInHierarchy) { cur = root.transform; break; }
        for (int p = 1; p < parts.Length && cur != null; p++)
        {
            string name = parts[p];
            int index = 0, open = name.LastIndexOf('[');
            if (open > 0 && name.EndsWith("]") && int.TryParse(name.Substring(open + 1, name.Length - open - 2), out index))
                name = name.Substring(0, open);
            Transform next = null;
            for (int i = 0; i < cur.childCount && next == null; i++)
                if (cur.GetChild(i).name == name && index-- == 0) next = cur.GetChild(i);
            cur = next;
        }
        return cur?.gameObject;
    }

    static Transform FindPanel(string name)
    {
        foreach (PanelBase panel in UnityEngine.Object.FindObjectsOfType<PanelBase>())
            if (panel.name == name && panel.isActiveAndEnabled) return panel.transform;
        return null;
    }
}
