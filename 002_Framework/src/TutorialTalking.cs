using UnityEngine;

/// <summary>A tutorial dialogue on the battle HUD: line idText spoken by idImage; _UIGamePlay is the HUD.</summary>
public class TutorialTalking : MonoBehaviour
{
    public GameObject _UIGamePlay;
    public int idText, idImage;

    public void SettextTalking(int _idText, int _idImage)
    {
        idText = _idText;
        idImage = _idImage;
    }
}
