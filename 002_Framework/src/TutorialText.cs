using UnityEngine;

/// <summary>
/// A tutorial hint on the battle HUD: text idText with picture idImage (-1: none), and the
/// condition box the HUD moves out before the hint is destroyed.
/// </summary>
public class TutorialText : MonoBehaviour
{
    public GameObject Condition;
    public GameObject BGCondition;
    public int idText, idImage;

    public void SettextAndImage(int _idText, int _idImage)
    {
        idText = _idText;
        idImage = _idImage;
    }

    public void HideImageBGCondition()
    {
        if (BGCondition != null)
        {
            BGCondition.SetActive(false);
        }
    }

    public void DestroyAll()
    {
        Destroy(gameObject);
    }
}
