using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// A tutorial dialogue on the battle HUD: line idText spoken by idImage; _UIGamePlay is the HUD.
/// The HUD holds the fight while it talks (GameManager.isStop 1) or has cleared the field for the
/// story (isStop 2); the player's tap closes the line and the tutorial goes on.
/// </summary>
public class TutorialTalking : MonoBehaviour
{
    public GameObject _UIGamePlay;
    public int idText, idImage;
    public Text text;
    public Image image;

    public void SettextTalking(int _idText, int _idImage)
    {
        idText = _idText;
        idImage = _idImage;
        text.text = I2.Loc.ScriptLocalization.Get("Tutorial/talk_" + idText);
        image.sprite = Resources.Load<Sprite>("Tutorial/Talking" + idImage);
    }

    /// <summary>
    /// The tap: a held fight goes on; after the story loss (field cleared) the next tutorial step
    /// is on the map, so the game goes back to the main menu through Loading.
    /// </summary>
    public void OnclickTalking()
    {
        _UIGamePlay.GetComponent<UIGamePlayController>().CompleteTalking();
        if (GameManager.isStop == 1)
        {
            GameManager.isStop = 0;
        }
        else
        {
            GameManager.indexLoading = 0;
            SceneManager.LoadScene("Loading");
        }
        Destroy(gameObject);
    }
}
