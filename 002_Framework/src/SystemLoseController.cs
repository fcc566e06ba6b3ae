using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The stage-lost panel (UIGP/systemLose): the stage and the missions done (1) per slot. It saves
/// what the stage gave (experience, pickups); home and replay go through the Loading scene, replay
/// charging the team's energy first.
/// </summary>
public class SystemLoseController : MonoBehaviour
{
    public int curStage;
    public int[] isCompleteMission = new int[3];
    public Text textStage;

    void Start()
    {
        textStage.text = "Stage " + (curStage + 1);
        Debug.Log("Stage " + curStage + " lost");
        GameManager.SaveGame();
    }

    public void OnclickHome()
    {
        GameManager.indexLoading = 0;
        SceneManager.LoadScene("Loading");
    }

    public void OnclickReplay()
    {
        if (GetComponentInParent<UIGamePlayController>().checkEnergyListHero(curStage))
        {
            GameManager.ShowNotification("Not enough energy", transform);
            return;
        }
        GameManager.indexLoading = 1;
        SceneManager.LoadScene("Loading");
    }
}
