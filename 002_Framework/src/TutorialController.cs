using UnityEngine;
using UnityEngine.UI;

/// <summary>The tutorial's pointing hand over a button (_Object is the screen that opened it).</summary>
public class TutorialController : MonoBehaviour
{
    public GameObject _Object;
    public Image Image;

    public void HideHand()
    {
        Image.gameObject.SetActive(false);
    }

    /// <summary>The pointed button was tapped: the hand goes away.</summary>
    public void OnclickHandTutorial()
    {
        Destroy(gameObject);
    }
}
