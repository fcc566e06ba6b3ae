using UnityEngine;
using UnityEngine.UI;

/// <summary>The player's info panel: the name shown is the account's name.</summary>
public class InfoCharacterController : MonoBehaviour
{
    public Text textName;

    /// <summary>The rename dialog, a new one each time: it destroys itself on close or accept.</summary>
    public void OnclickChangeName()
    {
        GameObject dialog = Instantiate(Resources.Load("_UI/Dialog/DialogEnterName") as GameObject, transform);
        dialog.GetComponent<EnterNameInfo>()._InfoChar = this;
    }

    public void ChangeName(string newName)
    {
        GameManager.userName = newName;
        textName.text = newName;
        Debug.Log("Name changed to " + newName);
    }
}
