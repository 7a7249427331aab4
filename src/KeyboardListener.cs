using UnityEngine;

public class KeyboardListener : MonoBehaviour
{
    public SystemBase sysBase;

    public void LateUpdate()
    {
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

        if (Input.GetKeyDown(KeyCode.Delete))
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
