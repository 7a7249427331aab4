/*
 * Maps Left Ctrl+S, Left Ctrl+N and Delete, checked each frame in LateUpdate, to SystemBase's
 * save, new-idea and delete-idea calls.
 */
using UnityEngine;

public class KeyboardListener : MonoBehaviour
{
    public SystemBase sysBase;

    public void LateUpdate()
    {
        // Ctrl only needs to be held, but GetKeyDown fires on just the frame S goes down, so one
        // press saves once.
        if (Input.GetKey(KeyCode.LeftControl) &&
            Input.GetKeyDown(KeyCode.S))
        {
            Save();
        }

        if (Input.GetKey(KeyCode.LeftControl) &&
            Input.GetKeyDown(KeyCode.N))
        {
            NewIdea();
        }

        // Delete in a field being typed in deletes a character there, not the idea
        if (Input.GetKeyDown(KeyCode.Delete) && !sysBase.titleText.isFocused && !sysBase.descriptionText.isFocused)
        {
            DeleteIdea();
        }
    }

    public void Save()
    {
        sysBase.SaveSelectedButton();
    }

    public void NewIdea()
    {
        sysBase.CreateNewIdea();
    }

    public void DeleteIdea()
    {
        sysBase.DeleteSaveAndButton();
    }
}
