using UnityEngine;

/// <summary>
/// The battle's mission panel, opened and closed by the HUD's mission button. Once it has opened or
/// closed it hands the button back to the HUD (OpenBox).
/// </summary>
public class UIMissionChallenge : MonoBehaviour
{
    public bool isOpen;

    public void OpenUI()
    {
        isOpen = true;
        GetComponentInParent<UIGamePlayController>().OpenBox();
    }

    public void CloseUI()
    {
        isOpen = false;
        GetComponentInParent<UIGamePlayController>().OpenBox();
    }
}
