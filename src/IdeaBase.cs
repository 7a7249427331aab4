using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;

public class IdeaBase : MonoBehaviour
{
    public SystemBase systemBase;

    public TextMeshProUGUI buttonText;

    public int id;

    public void UpdateData(int id, string title)
    {
        this.id = id;

        buttonText.SetText(title);
        // When the button (this) we want but unity wants "Button"
        // component because we assigned the script to an button prefab beforehand
        // we must fetch the button component to override the same button we want.
        GetComponent<Button>().onClick.AddListener(OnSelect);
    }

    public void OnSelect()
    {
        // Only allow select
        // there is no use to save
        // because we don't save it here.
        systemBase.SetCurrentSelectedButton(this);
    }
}
