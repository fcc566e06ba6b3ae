using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A tutorial hint: its text and an optional picture. The screen may move HideText and Condition
/// elsewhere in the overlay, so DestroyAll removes them with the hint.
/// </summary>
public class TutorialText : MonoBehaviour
{
    public Text text;
    public Image image;
    public GameObject HideText, Condition, ImageBGCondition;
    public GameObject _Object;

    /// <summary>idImage below 0 means no picture.</summary>
    public void SettextAndImage(int idtext, int idImage)
    {
        text.text = I2.Loc.ScriptLocalization.Get("Tutorial/tut_" + idtext);
        image.gameObject.SetActive(idImage >= 0);
        if (idImage >= 0)
        {
            image.sprite = Resources.Load<Sprite>("Tutorial/" + idImage);
        }
    }

    public void HideImageBGCondition()
    {
        ImageBGCondition.SetActive(false);
    }

    public void DestroyAll()
    {
        Destroy(HideText);
        Destroy(Condition);
        Destroy(gameObject);
    }
}
