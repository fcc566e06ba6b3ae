using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The stage-won panel (UIGP/systemWin): the stage, its info and the missions done (1) per slot.
/// It grants the stage's gold for the difficulty played, keeps the best star count (one star per
/// mission done), opens the next stage when this one was the last open, and saves. Home, replay
/// and next go through the Loading scene; replay and next charge the team's energy first.
/// </summary>
public class SystemWinController : MonoBehaviour
{
    public int curStage;
    public StageInfo _stageInfo;
    public int[] isCompleteMission = new int[3];
    public Text textStage, textGold;
    public GameObject[] stars;
    public int star;

    void Start()
    {
        star = 0;
        for (int i = 0; i < isCompleteMission.Length; i++)
        {
            if (isCompleteMission[i] == 1)
            {
                star++;
            }
        }
        int gold = 0;
        switch ((int)GameManager.key_EasyHardHelll)
        {
            case GameManager.Difficult.normal:
                gold = _stageInfo.gold;
                KeepStar(GameManager.key_starEasy);
                if (curStage == GameManager.key_stageEasy && curStage < GameManager.NumberStages - 1)
                {
                    GameManager.key_stageEasy++;
                }
                break;
            case GameManager.Difficult.hard:
                gold = _stageInfo.goldHard;
                KeepStar(GameManager.key_starHard);
                if (curStage == GameManager.key_stageHard && curStage < GameManager.NumberStages - 1)
                {
                    GameManager.key_stageHard++;
                }
                break;
            case GameManager.Difficult.hell:
                gold = _stageInfo.goldHell;
                KeepStar(GameManager.key_starHell);
                if (curStage == GameManager.key_stageHell && curStage < GameManager.NumberStages - 1)
                {
                    GameManager.key_stageHell++;
                }
                break;
        }
        GameManager.totalCoin += gold;
        GameManager.LogEarnCurrency("WinStage", "Coin", gold);
        textStage.text = "Stage " + (curStage + 1);
        textGold.text = ((int)GameManager.coinStage + gold).ToString();
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].SetActive(i < star);
        }
        Debug.Log("Stage " + curStage + " won: " + star + " stars, " + gold + " gold, " + DataController.ItemDropShow.Count + " items");
        GameManager.SaveGame();
    }

    void KeepStar(ObscuredInt[] keyStar)
    {
        if (star > keyStar[curStage])
        {
            keyStar[curStage] = star;
        }
    }

    public void OnclickHome()
    {
        GameManager.indexLoading = 0;
        SceneManager.LoadScene("Loading");
    }

    public void OnclickReplay()
    {
        PlayStage(curStage);
    }

    public void OnclickNext()
    {
        PlayStage(curStage + 1);
    }

    /// <summary>Plays the stage when the team can pay its energy, else says so.</summary>
    void PlayStage(int stage)
    {
        if (GetComponentInParent<UIGamePlayController>().checkEnergyListHero(stage))
        {
            GameManager.ShowNotification("Not enough energy", transform);
            return;
        }
        GameManager.stage = stage;
        GameManager.indexLoading = 1;
        SceneManager.LoadScene("Loading");
    }
}
