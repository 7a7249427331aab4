/*
 * Builds a list of help entries from text files and shows the chosen entry's text. CreateButton
 * spawns a button under buttonParent, labels it with the file's title, and gives its HelpButton
 * this object and the file path. UpdateHelpDescription rereads that file and shows its title and
 * description together. Both read the file from disk on every call.
 */
using System.IO;
using TMPro;
using UnityEngine;

public class HelpBase : MonoBehaviour
{
    public GameObject buttonPrefab;
    public Transform buttonParent;
    public TextMeshProUGUI helpDescriptionInput;
    private bool isOn = true;
    private string savePath;

    // Start is called before the first frame update
    private void Start()
    {
        savePath = Application.dataPath + "/custom/help/";

        // isOn starts true, so this first toggle turns rich text off.
        ToggleRichText();
    }

    public void ToggleRichText()
    {
        isOn = !isOn;
        if (isOn)
        {
            helpDescriptionInput.richText = true;
        }
        else
        {
            helpDescriptionInput.richText = false;
        }
    }

    public void CreateButton(string filePath)
    {
        GameObject go = Instantiate(buttonPrefab, Vector2.zero, Quaternion.identity);
        go.transform.SetParent(buttonParent);
        HelpButton button = go.GetComponent<HelpButton>();
        button.helpBase = this;
        button.path = filePath;
        go.GetComponentInChildren<TextMeshProUGUI>().SetText(GetFileTitle(filePath));
    }

    public void UpdateHelpDescription(string filePath)
    {
        helpDescriptionInput.SetText(GetFileDescription(filePath));
    }

    private string GetFileTitle(string filePath)
    {
        string fileContent = File.ReadAllText(filePath);

        // The markers include their spaces, so "<TITLE> Intro </TITLE>" yields "Intro".
        string title = GetStringBetweenTwoStrings(fileContent, "<TITLE> ", " </TITLE>");

        return title;
    }

    private string GetFileDescription(string filePath)
    {
        string fileContent = File.ReadAllText(filePath);

        string title = GetStringBetweenTwoStrings(fileContent, "<TITLE> ", " </TITLE>");
        string description = GetStringBetweenTwoStrings(fileContent, "<DESC> ", " </DESC>");

        return title + "\n\n" + description;
    }

    public static string GetStringBetweenTwoStrings(string fullString, string cutFrom, string cutTo)
    {
        // Text runs from just after the first cutFrom to the last cutTo, so with repeated markers
        // the inner markers stay in the result.
        var posFrom = fullString.IndexOf(cutFrom) + cutFrom.Length;
        var posTo = fullString.LastIndexOf(cutTo);

        return fullString.Substring(posFrom, posTo - posFrom);
    }
}
