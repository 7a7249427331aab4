/*
 * Switches between two object groups: when on, onOn objects are active and onOff inactive, and the
 * reverse when off.
 */
using UnityEngine;

public class ToggleObjects : MonoBehaviour
{
    public GameObject[] onOn;
    public GameObject[] onOff;

    public bool isOn;

    void Start()
    {
        // Pre-inverts isOn so Toggle's flip restores the Inspector value, applying that state at
        // start.
        isOn = !isOn;
        Toggle();
    }

    public void Toggle()
    {
        isOn = !isOn;

        if (isOn)
        {
            foreach (GameObject go in onOn)
            {
                go.SetActive(true);
            }

            foreach (GameObject go in onOff)
            {
                go.SetActive(false);
            }
        }
        else
        {
            foreach (GameObject go in onOff)
            {
                go.SetActive(true);
            }

            foreach (GameObject go in onOn)
            {
                go.SetActive(false);
            }
        }
    }
}
