/*
 * Each test builds a fresh Scene over its own temporary folder, drives it with typed lines and
 * frames, and checks the files under ideaSaves and the scene's fields. Saved ideas are read back
 * as IdeaData through JsonUtility. The tests cover start-up, loading, creating, saving, selecting
 * and deleting ideas, help buttons, rich text, the panel switch, and keys that must be ignored.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// One class, so the tests never run in parallel: the stand-in keeps the paths and keys static.
public class SceneTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so every test starts with an empty folder.
    /// </summary>
    readonly string data = Directory.CreateTempSubdirectory().FullName;

    /// <summary>
    /// With no file name this is the ideaSaves folder itself.
    /// </summary>
    string Ideas(string file = "") => Path.Combine(data, "ideaSaves", file);

    static IdeaData Saved(string path) => JsonUtility.FromJson<IdeaData>(File.ReadAllText(path));

    [Fact]
    public void StartUpWritesHelpFilesAndButtonsThenRemovesItself()
    {
        var scene = new Scene(data);
        Assert.True(Directory.Exists(Ideas()));
        Assert.Equal("<TITLE> Keys </TITLE>\n\n<DESC> Ctrl+N: new idea. Ctrl+S: save the idea. Delete: delete the idea. </DESC>\n",
            File.ReadAllText(Path.Combine(data, "custom", "help", "Keys.txt")));
        Assert.Equal(["Keys", "Rich text"], Scene.Labels(scene.helpBase.buttonParent));
        // The directory creator has removed its component from its root by the time start-up ends.
        Assert.Null(scene.roots[2].GetComponent<DirectoryCreator>());
    }

    [Fact]
    public void StartLoadsSavedIdeas()
    {
        var empty = new Scene(data);
        Assert.Equal(0, empty.systemBase.buttonParent.childCount);
        Assert.Equal("", empty.systemBase.titleText.text);

        // An idea file is named by its id.
        File.WriteAllText(Ideas("4.json"), "{\"id\":4,\"title\":\"Kite\",\"date\":\"1/2/2026\",\"description\":\"Fly it\"}");
        var scene = new Scene(data);
        Assert.Equal(["Kite"], Scene.Labels(scene.systemBase.buttonParent));
        Assert.Equal([4], scene.systemBase.loadedIDs);
        Assert.Equal(("Kite", "1/2/2026", "Fly it"), (scene.systemBase.titleText.text, scene.systemBase.dateText.text, scene.systemBase.descriptionText.text));
    }

    [Fact]
    public void CtrlNMakesAndSelectsANewIdea()
    {
        var scene = new Scene(data);
        scene.Do("ctrl+n");
        var saved = Saved(Ideas("0.json"));
        // A new idea is saved at once, dated with today's short date in the current culture.
        Assert.Equal(("New idea", DateTime.Today.ToString("d"), ""), (saved.title, saved.date, saved.description));
        Assert.Equal(["New idea"], Scene.Labels(scene.systemBase.buttonParent));
        Assert.Equal(0, scene.systemBase.selectedIdeaBase.id);
    }

    [Fact]
    public void ClickingAnIdeaShowsItsSavedFields()
    {
        var scene = new Scene(data);
        scene.Do("ctrl+n");
        scene.Do("ctrl+n");
        // The typed description is never saved, so after switching away and back, idea 1 shows an
        // empty description.
        scene.Do("description Unsaved");
        Assert.True(scene.Do("idea 0"));
        Assert.Equal(0, scene.systemBase.selectedIdeaBase.id);
        Assert.True(scene.Do("idea 1"));
        Assert.Equal(("New idea", ""), (scene.systemBase.titleText.text, scene.systemBase.descriptionText.text));
    }

    [Fact]
    public void CtrlSSavesTheTypedFields()
    {
        var scene = new Scene(data);
        scene.Do("ctrl+n");
        scene.Do("title Boat");
        scene.Do("description Sails");
        scene.Do("ctrl+s");
        var saved = Saved(Ideas("0.json"));
        Assert.Equal(("Boat", "Sails"), (saved.title, saved.description));
        Assert.Equal(["Boat"], Scene.Labels(scene.systemBase.buttonParent));
    }

    [Fact]
    public void DeleteRemovesTheIdeaAndSelectsTheFirst()
    {
        var scene = new Scene(data);
        scene.Do("ctrl+n");
        scene.Do("ctrl+n");
        // The title field now has focus, so the next delete leaves the idea and its file alone.
        scene.Do("title Typing");
        scene.Do("delete");
        Assert.True(File.Exists(Ideas("1.json")));
        // Clicking clears the focus, so this delete removes idea 1.
        scene.Do("idea 1");
        scene.Do("delete");
        Assert.False(File.Exists(Ideas("1.json")));
        Assert.Equal([0], scene.systemBase.loadedIDs);
        Assert.Equal(1, scene.systemBase.buttonParent.childCount);
        Assert.Equal(0, scene.systemBase.selectedIdeaBase.id);
    }

    [Fact]
    public void HelpButtonShowsTitleAndDescription()
    {
        var scene = new Scene(data);
        scene.Do("help 0");
        Assert.Equal("Keys\n\nCtrl+N: new idea. Ctrl+S: save the idea. Delete: delete the idea.", scene.helpBase.helpDescriptionInput.text);
    }

    [Fact]
    public void RichTextStartsOffAndSwitches()
    {
        var scene = new Scene(data);
        scene.Do("help 1");
        // Rich text starts off, so the raw tags appear on the screen.
        Assert.Contains("<b>bold</b>", scene.Screen());
        scene.Do("richtext");
        Assert.Contains("read bold.", scene.Screen());
        scene.Do("richtext");
        Assert.Contains("<b>bold</b>", scene.Screen());
    }

    [Fact]
    public void PanelSwitchSwapsThePanels()
    {
        var scene = new Scene(data);
        Assert.Equal((true, false), (scene.ideasPanel.activeSelf, scene.helpPanel.activeSelf));
        scene.Do("toggle");
        Assert.Equal((false, true), (scene.ideasPanel.activeSelf, scene.helpPanel.activeSelf));
        scene.Do("toggle");
        Assert.Equal((true, false), (scene.ideasPanel.activeSelf, scene.helpPanel.activeSelf));
    }

    [Fact]
    public void IgnoredKeysMissingFileAndReusedIds()
    {
        var scene = new Scene(data);
        // With no idea selected, saving and deleting write nothing. N without control makes no
        // idea.
        scene.Do("ctrl+s");
        scene.Do("delete");
        scene.Frame(KeyCode.N);
        Assert.Empty(Directory.GetFiles(Ideas()));

        scene.Do("ctrl+n");
        scene.Do("title Edited");
        // S without control does not save the typed title.
        scene.Frame(KeyCode.S);
        Assert.Equal("New idea", Saved(Ideas("0.json")).title);

        var log = new StringWriter();
        // Captures the error stream, where Debug.LogError writes.
        Console.SetError(log);
        Assert.Null(scene.systemBase.LoadIdea("9.json"));
        Assert.Contains("Error: File not found: 9.json", log.ToString());

        // Makes id 1, then deletes id 0. The next new idea takes the freed id 0.
        scene.Do("ctrl+n");
        scene.Do("idea 0");
        scene.Do("delete");
        scene.Do("ctrl+n");
        Assert.True(File.Exists(Ideas("0.json")));

        var restarted = new Scene(data);
        Assert.Equal(2, restarted.systemBase.buttonParent.childCount);
        // Order() keeps the check independent of the order in which files load.
        Assert.Equal([0, 1], restarted.systemBase.loadedIDs.Order());
    }
}
