using UnityEngine;
using UnityEngine.UI;

/// <summary>The player's info panel: the name shown is the account's name.</summary>
public class InfoCharacterController : MonoBehaviour
{
    public Text textName;

    public void ChangeName(string newName)
    {
        GameManager.userName = newName;
        textName.text = newName;
        Debug.Log("Name changed to " + newName);
    }
}
