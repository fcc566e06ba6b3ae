using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// The event screen opened from the main menu: the week event (SummonEvent, GiftSummonEvent) and the
/// month event (CollectIngotEvent, ChallengeMissionSpecial, ChallengeEventController,
/// BuyPackMonthEvent) panels. It shows their reward popups under the menu's pointMid, keeps the red
/// dots of the two tabs and jumps to a mission's screen.
/// </summary>
public class SystemEventController : MonoBehaviour
{
    public MainController _main;
    public GameObject pointRedWeek, pointRedMonth;

    void Start()
    {
        CheckPointRedWeek();
        CheckPointRedMonth();
    }

    /// <summary>The panels grant before they call these: the popup only shows the reward.</summary>
    public void ShowNotificeReward(int type, int number, string _nameImage = "")
    {
        GameManager.GetYourNoReward(type, number, _main.pointMid);
    }

    /// <summary>type[k] is the reward code of number[k].</summary>
    public void ShowNotificeRewardMulti(int[] type, int[] number)
    {
        GameManager.GetYourNoReward(type, number, _main.pointMid);
    }

    /// <summary>Red dot of the week tab: a summon milestone reached and not collected, or the summon hero gift.</summary>
    public void CheckPointRedWeek()
    {
        pointRedWeek.SetActive((int)GameManager.BonusHeroSummonEvent != 0 ||
            CanCollect(GameManager.progressSummonEvent, GameManager.maxProgressSummonEvent, GameManager.BonusSummonEvent));
    }

    /// <summary>Red dot of the month tab: an ingot or special mission milestone reached and not collected.</summary>
    public void CheckPointRedMonth()
    {
        pointRedMonth.SetActive(
            CanCollect(GameManager.progressCollectIngotEvent, GameManager.maxProgressCollectIngot, GameManager.BonusCollectIngotEvent) ||
            CanCollect(GameManager.progressMissionSpecialEvent, GameManager.maxProgressMissionSpecial, GameManager.BonusMissionSpecialEvent));
    }

    static bool CanCollect(int progress, int[] maxProgress, ObscuredInt[] bonus)
    {
        for (int i = 0; i < maxProgress.Length; i++)
        {
            if (bonus[i] == 0 && progress >= maxProgress[i])
                return true;
        }
        return false;
    }

    /// <summary>Opens the main menu's screen where the event mission is played; the event screen closes.</summary>
    public void GotoMission(int idMission)
    {
        switch (idMission)
        {
            case 0:
            case 1:
            case 4:
            case 5:
                _main.OnclickStart();
                break;
            case 2:
                _main.ShowCraft(0);
                break;
            case 3:
                _main.OnclickInventory();
                break;
            case 6:
                _main.OnclickArena();
                break;
            case 7:
                _main.OnclickDeadCity();
                break;
            case 8:
                _main.OnclickChaoGate();
                break;
            case 9:
                _main.OnclickGoldDungeon();
                break;
            case 10:
                _main.OnclickSummoner();
                break;
            case 11:
                _main.ShowCraft(1);
                break;
        }
        Destroy(gameObject);
    }
}
