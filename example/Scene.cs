// The example: does the Unity host's part for the scripts in src/. It lays out in code the scene that
// a Unity scene would hold, wired as the inspector would, runs Awake, Start and the frames, turns
// typed lines into key presses, clicks and typing, and prints the screen as text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the scene's top-level objects. The constructor wires and starts them, Do and Frame drive
/// them, and Screen reads them back as text.
/// </summary>
public class Scene
{
    /// <summary>
    /// Main prints this instead of the screen when Do returns false.
    /// </summary>
    public const string Lines = "Lines: ctrl+n, ctrl+s, delete, idea N, help N, title TEXT, description TEXT, richtext, toggle";

    /// <summary>
    /// Only objects made through Root are listed, in creation order: ideas panel, help panel,
    /// directory creator, panel switch. Send walks them in that order, and the tests reach the
    /// directory creator as roots[2].
    /// </summary>
    public readonly List<GameObject> roots = new();
    public readonly GameObject ideasPanel, helpPanel;
    public readonly SystemBase systemBase;
    public readonly HelpBase helpBase;
    public readonly ToggleObjects toggleObjects;

    public Scene(string dataFolder)
    {
        // Both paths point at one full folder. They are set before Send runs, so any file the
        // scripts write during Awake or Start lands under dataFolder.
        Application.dataPath = Application.persistentDataPath = Path.GetFullPath(dataFolder);

        ideasPanel = Root("Ideas panel");
        systemBase = ideasPanel.AddComponent<SystemBase>();
        systemBase.buttonPrefab = ButtonPrefab("Idea button");
        // The prefab's IdeaBase points at the prefab's own label. Object.Instantiate remaps such
        // fields, so each spawned idea button points at its own label.
        systemBase.buttonPrefab.AddComponent<IdeaBase>().buttonText = systemBase.buttonPrefab.GetComponentInChildren<TextMeshProUGUI>();
        systemBase.buttonParent = Child(ideasPanel, "Idea list").transform;
        systemBase.titleText = Child(ideasPanel, "Title").AddComponent<TMP_InputField>();
        systemBase.dateText = Child(ideasPanel, "Date").AddComponent<TextMeshProUGUI>();
        systemBase.descriptionText = Child(ideasPanel, "Description").AddComponent<TMP_InputField>();
        // Starts empty. After a start over a folder holding 4.json, the tests expect it to be [4].
        systemBase.loadedIDs = new();
        // The listener sits on the ideas panel itself. While that panel is hidden, Frame's
        // active-only walk skips it, so key presses do nothing.
        ideasPanel.AddComponent<KeyboardListener>().sysBase = systemBase;

        helpPanel = Root("Help panel");
        helpBase = helpPanel.AddComponent<HelpBase>();
        helpBase.buttonPrefab = ButtonPrefab("Help button");
        // The listener targets the prefab's HelpButton. UnityEvent.Copy retargets it on each copy,
        // so a spawned button calls its own OnSelect.
        helpBase.buttonPrefab.GetComponent<Button>().onClick.AddListener(helpBase.buttonPrefab.AddComponent<HelpButton>().OnSelect);
        helpBase.buttonParent = Child(helpPanel, "Help list").transform;
        helpBase.helpDescriptionInput = Child(helpPanel, "Help text").AddComponent<TextMeshProUGUI>();

        var directoryCreator = Root("Directory creator").AddComponent<DirectoryCreator>();
        directoryCreator.helpBase = helpBase;
        directoryCreator.helpFiles = new[]
        {
            new HelpFile { name = "Keys", helpTitle = "Keys", helpText = "Ctrl+N: new idea. Ctrl+S: save the idea. Delete: delete the idea." },
            new HelpFile { name = "Rich text", helpTitle = "Rich text", helpText = "Switch rich text on to read <b>bold</b>." },
        };

        toggleObjects = Root("Panel switch").AddComponent<ToggleObjects>();
        toggleObjects.onOn = new[] { helpPanel };
        toggleObjects.onOff = new[] { ideasPanel };

        // Every object gets Awake before any gets Start. activeOnly is false, so an object hidden
        // during Awake still gets Start.
        Send("Awake", false);
        Send("Start", false);
    }

    GameObject Root(string name)
    {
        var go = new GameObject(name);
        roots.Add(go);
        return go;
    }

    /// <summary>
    /// Children and button prefabs are not added to roots, so prefabs never receive messages.
    /// </summary>
    static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go;
    }

    static GameObject ButtonPrefab(string name)
    {
        var go = new GameObject(name);
        go.AddComponent<Button>();
        Child(go, "Label").AddComponent<TextMeshProUGUI>();
        return go;
    }

    // Sends the message to every object of the scene, or to the active ones only, as frames do.
    void Send(string message, bool activeOnly)
    {
        // ToList takes a snapshot of the tree first. Buttons added or destroyed while the message
        // runs then change neither the walk nor what it reaches.
        foreach (GameObject go in roots.SelectMany(root => Tree(root, activeOnly)).ToList())
            go.SendMessage(message);
    }

    /// <summary>
    /// Walks depth-first, each object before its children. When activeOnly is set, a hidden object
    /// cuts off its whole subtree.
    /// </summary>
    static IEnumerable<GameObject> Tree(GameObject go, bool activeOnly) =>
        activeOnly && !go.activeSelf ? [] : Enumerable.Range(0, go.transform.childCount).SelectMany(i => Tree(go.transform.GetChild(i).gameObject, activeOnly)).Prepend(go);

    /// <summary>
    /// The keys count as held and pressed for exactly one LateUpdate pass. For example, ctrl+n is
    /// {LeftControl, N} for a single frame.
    /// </summary>
    public void Frame(params KeyCode[] keys)
    {
        Input.keys.UnionWith(keys);
        Send("LateUpdate", true);
        Input.keys.Clear();
    }

    // Carries out one typed line; false for a line it does not know.
    public bool Do(string line)
    {
        // Splitting at the first space only keeps the text whole: "title Big boat" gives "Big
        // boat", and a bare "title" gives "".
        string[] words = line.Split(' ', 2);
        string text = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "ctrl+n": Frame(KeyCode.LeftControl, KeyCode.N); return true;
            case "ctrl+s": Frame(KeyCode.LeftControl, KeyCode.S); return true;
            case "delete": Frame(KeyCode.Delete); return true;
            // Typing only changes the field and its focus. Nothing is saved until ctrl+s.
            case "title": systemBase.titleText.text = text; Focus(systemBase.titleText); return true;
            case "description": systemBase.descriptionText.text = text; Focus(systemBase.descriptionText); return true;
            case "richtext": Focus(null); helpBase.ToggleRichText(); return true;
            case "toggle": Focus(null); toggleObjects.Toggle(); return true;
            case "idea" or "help":
                Transform list = words[0] == "idea" ? systemBase.buttonParent : helpBase.buttonParent;
                // A non-number or out-of-range index, such as "idea -1" or "idea 5" with two
                // buttons, returns false.
                if (!int.TryParse(text, out int index) || index < 0 || index >= list.childCount)
                    return false;
                Focus(null);
                // Runs whatever listeners the button's onClick holds.
                list.GetChild(index).GetComponent<Button>().onClick.Invoke();
                return true;
        }
        return false;
    }

    // Typing focuses its field; a click takes the focus from both, as Unity's event system does.
    void Focus(TMP_InputField field)
    {
        // At most one field is focused. Null clears both.
        systemBase.titleText.isFocused = field == systemBase.titleText;
        systemBase.descriptionText.isFocused = field == systemBase.descriptionText;
    }

    public string Screen()
    {
        var lines = new List<string>();
        for (int i = 0; i < systemBase.buttonParent.childCount; i++)
        {
            var idea = systemBase.buttonParent.GetChild(i).GetComponent<IdeaBase>();
            // ">" marks the selected idea's button.
            lines.Add($"{(idea == systemBase.selectedIdeaBase ? ">" : " ")} idea {i}: {idea.buttonText.text}");
        }
        lines.Add(Field("Title", systemBase.titleText));
        lines.Add("Date: " + systemBase.dateText.text);
        lines.Add(Field("Description", systemBase.descriptionText));
        lines.AddRange(Labels(helpBase.buttonParent).Select((label, i) => $"  help {i}: {label}"));
        TextMeshProUGUI help = helpBase.helpDescriptionInput;
        // With rich text on, tags are stripped as a renderer would hide them, so "<b>bold</b>"
        // reads "bold". With it off, the raw tags show.
        lines.Add("Help text:\n" + (help.richText ? Regex.Replace(help.text, "<[^>]*>", "") : help.text));
        lines.Add($"Ideas panel {(ideasPanel.activeSelf ? "shown" : "hidden")}, help panel {(helpPanel.activeSelf ? "shown" : "hidden")}");
        return string.Join("\n", lines);
    }

    static string Field(string name, TMP_InputField field) => $"{name}{(field.isFocused ? " (typing)" : "")}: {field.text}";

    // The labels of a list's buttons, in order.
    public static string[] Labels(Transform list) =>
        Enumerable.Range(0, list.childCount).Select(i => list.GetChild(i).gameObject.GetComponentInChildren<TextMeshProUGUI>().text).ToArray();

    /// <summary>
    /// With no argument the folder is "data", relative to the current directory. End of input ends
    /// the loop.
    /// </summary>
    public static void Main(string[] args)
    {
        var scene = new Scene(args.Length > 0 ? args[0] : "data");
        Console.WriteLine(scene.Screen());
        string line;
        while ((line = Console.ReadLine()) != null)
            Console.WriteLine(scene.Do(line) ? scene.Screen() : Lines);
    }
}
