using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SystemBase : MonoBehaviour
{
    [Header("CURRENT SELECTED BUTTON")]
    public IdeaBase selectedIdeaBase;

    [Header("READ ONLY")]
    public List<int> loadedIDs;

    [Header("BUTTON")]
    public GameObject buttonPrefab;
    public Transform buttonParent;

    [Header("UI TEXT")]
    public TMP_InputField titleText;
    public TextMeshProUGUI dateText;
    public TMP_InputField descriptionText;

    public static string savePath;

    void Start()
    {
        savePath = Application.persistentDataPath + "/ideaSaves/";

        LoadSavedFiles();
    }

    void LoadSavedFiles()
    {
        DirectoryInfo infos = new DirectoryInfo(savePath);

        FileInfo[] all = infos.GetFiles();

        if (all.Length == 0)
            return;

        foreach (var item in all)
        {
            LoadIdeaButton(LoadIdea(item.Name));
        }
    }

    public void SaveIdea(IdeaData data)
    {
        string json = JsonUtility.ToJson(data, true);

        File.WriteAllText(savePath + data.id + ".json", json);
    }

    public IdeaData LoadIdea(string fileName)
    {
        if (File.Exists(savePath + fileName))
        {
            print("Loaded: " + fileName);

            return JsonUtility.FromJson<IdeaData>(File.ReadAllText(savePath + fileName));
        }
        else
        {
            Debug.LogError("File not found: " + fileName);

            return null;
        }
    }

    public void SaveSelectedButton()
    {
        if (selectedIdeaBase == null)
            return;

        // Fetch the data and overrite the changes made.

        IdeaData tempData = GetTempData(selectedIdeaBase);

        tempData.title = titleText.text;
        tempData.description = descriptionText.text;

        SaveIdea(tempData);

        // After saving we update the button text to the new title "maybe not necessary"
        selectedIdeaBase.UpdateData(tempData.id, tempData.title);
    }

    /// <summary>
    /// Set the current selected button
    /// </summary>
    /// <param name="ideaBase"></param>
    public void SetCurrentSelectedButton(IdeaBase ideaBase)
    {
        if (ideaBase == null)
            return;

        selectedIdeaBase = ideaBase;

        // Load data without saving
        UpdateUI(GetTempData(selectedIdeaBase));
    }

    private IdeaData GetTempData(IdeaBase ideaBase)
    {
        return LoadIdea(ideaBase.id + ".json");
    }

    public void CreateNewIdea()
    {
        // Create new idea data
        IdeaData data = new();

        // Create at id
        data.id = GetAvailableID();
        data.title = "New idea";
        data.date = System.DateTime.Today.ToString("d");
        data.description = "";

        // Save to local data
        SaveIdea(data);

        // Create new idea button
        LoadIdeaButton(LoadIdea(data.id + ".json"));
    }

    void LoadIdeaButton(IdeaData data)
    {
        GameObject temp = Instantiate(buttonPrefab, Vector2.zero, Quaternion.identity);

        // Fetch button script
        IdeaBase ideaBase = temp.GetComponent<IdeaBase>();

        temp.transform.SetParent(buttonParent);

        ideaBase.systemBase = this;

        ideaBase.UpdateData(data.id, data.title);

        print(data.title);

        AddID(data.id);

        SelectRandomIdeaButton();

        SetCurrentSelectedButton(ideaBase);
    }

    /// <summary>
    /// Just like the name, deletes the selected idea
    /// save and button.
    /// </summary>
    public void DeleteSaveAndButton()
    {
        // No selected button no delete
        if (selectedIdeaBase == null)
            return;

        // Store the current selected button id
        // Because we destroy the selected button directly
        int currentDestroyID = selectedIdeaBase.id;

        // Detach and destroy button
        selectedIdeaBase.transform.SetParent(null);
        Destroy(selectedIdeaBase.gameObject);
        // Reset button
        selectedIdeaBase = null;
        // Remove loaded id
        RemoveID(currentDestroyID);
        // Remove the save
        File.Delete(savePath + currentDestroyID + ".json");

        // Update the ui texts
        SelectRandomIdeaButton();
    }

    public void UpdateUI(IdeaData dat)
    {
        titleText.text = dat.title;
        dateText.SetText(dat.date);
        descriptionText.text = dat.description;
    }

    public void SelectRandomIdeaButton()
    {
        // Check for empty ideaButton

        if (buttonParent.childCount == 0)
            return;

        // Set base to one of the ideas in list
        // Select first idea button
        buttonParent.
            GetChild(0).
            GetComponent<Button>().onClick.Invoke();
    }

    #region IDEA ID'S

    public void AddID(int id)
    {
        loadedIDs.Add(id);
    }

    public void RemoveID(int id)
    {
        loadedIDs.Remove(id);
    }

    public int GetAvailableID()
    {
        for (int i = 0; i < int.MaxValue; i++)
        {
            // if list does not contain this id
            // then this id is available
            if (loadedIDs.Contains(i) == false)
            {
                Debug.Log($"ID {i} is now taken.");
                return i;
            }
        }

        Debug.LogError("ID NOT ASSIGNED");
        return -1;
    }

    #endregion
}
