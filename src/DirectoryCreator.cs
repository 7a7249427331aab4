using System.IO;
using UnityEngine;

public class DirectoryCreator : MonoBehaviour
{
    public HelpBase helpBase;

    public HelpFile[] helpFiles;

    void Awake()
    {
        // ideaSaves
        CreateIdeaFileRoot();
        // custom/help
        CreateHelpRootFiles();
        Finish();
    }

    void CreateIdeaFileRoot()
    {
        string path = Application.persistentDataPath + "/ideaSaves/";

        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
    }

    void CreateHelpRootFiles()
    {
        // fetch path
        string rootPath = Application.dataPath + "/custom/help/";

        // create root if it does not exist yet
        if (!Directory.Exists(rootPath))
        {
            Directory.CreateDirectory(rootPath);
        }

        // check for files
        foreach (HelpFile file in helpFiles)
        {
            // fetch file name (base text name)
            string fileName = file.name;
            // create file path
            string filePath = rootPath + fileName + ".txt";
            // start stream writer
            StreamWriter writer = new StreamWriter(filePath);
            writer.WriteLine($"<TITLE> {file.helpTitle} </TITLE>\n\n<DESC> {file.helpText} </DESC>");
            // stream flush
            writer.Flush();
            // stream close
            writer.Close();
            // create new button in the base
            helpBase.CreateButton(filePath);
        }
    }

    void Finish()
    {
        Destroy(this);
    }
}
