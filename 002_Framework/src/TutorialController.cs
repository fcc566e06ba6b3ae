using UnityEngine;
using UnityEngine.UI;

/// <summary>The tutorial overlay: a highlight (Image) and a hand pointing at what to tap.</summary>
public class TutorialController : MonoBehaviour
{
    public Image Image;
    public GameObject hand;
    public GameObject _Object;

    public void HideHand()
    {
        hand.SetActive(false);
    }

    /// <summary>The player tapped what the hand showed: the hand and the highlight go.</summary>
    public void OnclickHandTutorial()
    {
        HideHand();
        Image.gameObject.SetActive(false);
    }
}
