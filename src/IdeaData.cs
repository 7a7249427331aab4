/// <summary>
/// Serializable record of one idea, saved as JSON named by its id.
/// </summary>
[System.Serializable]
public class IdeaData
{
    public int id;
    public string title;
    public string date;
    public string description;
}
