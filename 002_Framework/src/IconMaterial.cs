using UnityEngine;
using UnityEngine.UI;

/// <summary>The icon of a material or item in an info dialog: its count, and a button when it may be clicked.</summary>
public class IconMaterial : MonoBehaviour
{
    public Text textNumber;
    public Button button;
    public int idMat;

    public void SetInfo(int id, int count, bool isClickable)
    {
        idMat = id;
        textNumber.text = count > 0 ? count.ToString() : string.Empty;
        button.interactable = isClickable;
    }
}
