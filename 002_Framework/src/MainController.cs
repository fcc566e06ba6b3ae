using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The main menu, root of the "Main" scene: the currency bar, the red dots of the daily reward and
/// of the playtime gifts, and the buttons that open each mode's screen. Each new day unlocks the
/// next day of the daily reward.
/// </summary>
public class MainController : MonoBehaviour
{
    public Transform pointMid;
    public Text textGold, textGem, textEnergy, textLevelTeam;
    public GameObject pointRedDailyReward, pointRedGift;
    public GameObject selectMap, inventory, arena, chaoGate, summoner, craft;
    public GameObject[] craftTabs;

    void Start()
    {
        CheckNewDay();
        CheckNewMonth();
        SetUIExpGold();
        SetPointRedDailyReward();
        SetPointRedGift();
        GameManager.SaveGame();
        // Replay on the Dead City result board (SystemClearDeadCity) comes back to its lobby.
        if (GameManager.indexMain == 2)
        {
            GameManager.indexMain = 0;
            OnclickDeadCity();
        }
        // After the tutorial battle's scripted loss, its step 1 goes on at the map screen.
        if (GameManager.Tutorial == EnumThing.TutorialSweetDream.Tutorial_1)
            OnclickStart();
        Debug.Log("Main menu: level " + GameManager.levelTeam + ", gold " + GameManager.totalCoin + ", gem " + GameManager.totalGem);
    }

    /// <summary>On the first start of a day, the first locked day of the daily reward becomes claimable.</summary>
    void CheckNewDay()
    {
        int today = System.DateTime.Now.DayOfYear;
        if (GameManager._saveDay == today)
            return;
        // A login day for the login milestones. Once the round's last day is collected, the next
        // round starts from day 1 on the second reward set (DailyRewards reads countMonth).
        GameManager._saveLoginEvent++;
        if (GameManager.BonusDailyRewards[GameManager.BonusDailyRewards.Length - 1] == 2)
        {
            GameManager.countMonth++;
            System.Array.Clear(GameManager.BonusDailyRewards, 0, GameManager.BonusDailyRewards.Length);
        }
        GameManager._saveDay = today;
        for (int i = 0; i < GameManager.BonusDailyRewards.Length; i++)
        {
            if (GameManager.BonusDailyRewards[i] == 0)
            {
                GameManager.BonusDailyRewards[i] = 1;
                Debug.Log("New day: daily reward day " + (i + 1) + " can be collected");
                break;
            }
        }

        // The playtime gifts start again: all six locked, the playtime counted from zero.
        GameManager.countDailyCollect = 0;
        for (int i = 0; i < GameManager.dailyCollect.Length; i++)
            GameManager.dailyCollect[i] = 0;
    }

    /// <summary>On the first start and in each new month, five different missions of the event mission table become the month's.</summary>
    void CheckNewMonth()
    {
        System.DateTime now = System.DateTime.Now;
        if (GameManager._saveTimeEventMonth != string.Empty)
        {
            System.DateTime saved = System.DateTime.FromBinary(System.Convert.ToInt64(GameManager._saveTimeEventMonth));
            if (saved.Year == now.Year && saved.Month == now.Month)
                return;
        }
        GameManager._saveTimeEventMonth = now.ToBinary().ToString();
        System.Collections.Generic.List<MissionMain> missions = DataController.LoadTable<MissionMain>("MissionEvent");
        for (int i = 0; i < GameManager.idMissionEvent.Length; i++)
        {
            int pick = Random.Range(0, missions.Count);
            GameManager.idMissionEvent[i] = missions[pick].idMission;
            missions.RemoveAt(pick);
        }
        Debug.Log("New month: event missions " + string.Join(", ", GameManager.idMissionEvent));
    }

    public void SetUIExpGold()
    {
        textGold.text = GameManager.totalCoin.ToString();
        textGem.text = GameManager.totalGem.ToString();
        textEnergy.text = GameManager.totalEnergy.ToString();
        textLevelTeam.text = GameManager.levelTeam.ToString();
    }

    public void SetPointRedDailyReward()
    {
        bool claimable = false;
        for (int i = 0; i < GameManager.BonusDailyRewards.Length; i++)
            claimable |= GameManager.BonusDailyRewards[i] == 1;
        pointRedDailyReward.SetActive(claimable);
    }

    /// <summary>The gifts changed (or may have): the red dot and the currency bar show it.</summary>
    public void SetPointRedGift()
    {
        SetUIExpGold();
        bool ready = false;
        for (int i = 0; i < DailyCollectDialog.timeCanReceive.Length; i++)
            ready |= GameManager.dailyCollect[i] == 0 && GameManager.countDailyCollect >= DailyCollectDialog.timeCanReceive[i];
        pointRedGift.SetActive(ready);
    }

    public void ShowCraft(int tab)
    {
        craft.SetActive(true);
        for (int i = 0; i < craftTabs.Length; i++)
            craftTabs[i].SetActive(i == tab);
    }

    public void OnclickStart() { selectMap.SetActive(true); }

    public void OnclickInventory() { inventory.SetActive(true); }

    public void OnclickArena() { arena.SetActive(true); }

    public void OnclickDeadCity() { OpenLobby("_UI/Lobby/DeadCity").GetComponent<DeadCityController>()._Main = this; }

    public void OnclickChaoGate() { chaoGate.SetActive(true); }

    public void OnclickGoldDungeon() { OpenLobby("_UI/Lobby/GoldDungeon"); }

    public void OnclickSummoner() { summoner.SetActive(true); }

    /// <summary>A mode lobby destroys itself on Back, so each opening makes a new one from its prefab.</summary>
    GameObject OpenLobby(string path)
    {
        return Instantiate(Resources.Load(path) as GameObject, pointMid);
    }
}
