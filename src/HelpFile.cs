using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "New help file", menuName = "Custom/New help file")]
public class HelpFile : ScriptableObject
{
    public string helpTitle;

    [TextArea(15, 20)] // Min visible lines - Max visible lines
    public string helpText;
}
