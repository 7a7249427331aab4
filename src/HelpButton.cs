/*
 * On selection, passes its stored path to HelpBase's help description update.
 */
using UnityEngine;

public class HelpButton : MonoBehaviour
{
    public HelpBase helpBase;

    public string path;

    public void OnSelect()
    {
        // Update the help description
        helpBase.UpdateHelpDescription(path);
    }
}
