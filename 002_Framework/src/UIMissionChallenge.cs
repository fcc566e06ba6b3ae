using UnityEngine;

/// <summary>The battle's mission panel, opened and closed by the HUD's mission button.</summary>
public class UIMissionChallenge : MonoBehaviour
{
    public bool isOpen;

    public void OpenUI()
    {
        isOpen = true;
    }

    public void CloseUI()
    {
        isOpen = false;
    }
}
