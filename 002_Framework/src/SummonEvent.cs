/*
 * Drives a summon-event reward panel. Each row i compares the shared
 * GameManager.progressSummonEvent with its target maxProgressSummonEvent[i] and treats
 * BonusSummonEvent[i] as its claimed flag. Start draws every row once. OnclickCollect marks a row
 * claimed, adds its reward to the GameManager totals, shows a notice through the
 * SystemEventController, then redraws. Each UI array needs at least as many entries as
 * maxProgressSummonEvent.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class SummonEvent : MonoBehaviour
{
    public Text[] textProgress;
    public Image[] clipProgress;
    public Text[] textName;
    public GameObject[] btnCollect;
    public GameObject[] Collected;

    public SystemEventController _systemEvent;
    void Start()
    {
        SetProgressAndName();
    }

    /// <summary>
    /// A row has three states. Unclaimed and reached shows the collect button and a full bar.
    /// Unclaimed and not reached shows a partial bar, e.g. 7 of 10 gives 0.7 fill. Claimed shows a
    /// full bar with no button and the Collected marker.
    /// </summary>
    void SetProgressAndName()
    {
        for (int i = 0; i < GameManager.maxProgressSummonEvent.Length; i++)
        {
            if ((int)GameManager.BonusSummonEvent[i] == 0)
            {
                if ((int)GameManager.progressSummonEvent >= GameManager.maxProgressSummonEvent[i])
                {
                    btnCollect[i].SetActive(true);
                    Collected[i].SetActive(false);
                    clipProgress[i].fillAmount = 1;
                    textProgress[i].text = GameManager.maxProgressSummonEvent[i] + "/" + GameManager.maxProgressSummonEvent[i];
                }
                else
                {
                    btnCollect[i].SetActive(false);
                    Collected[i].SetActive(false);
                    // The float cast makes the division real, so 3 of 10 fills 0.3 rather than
                    // truncating to 0.
                    clipProgress[i].fillAmount = (float)(int)GameManager.progressSummonEvent / GameManager.maxProgressSummonEvent[i];
                    textProgress[i].text = GameManager.progressSummonEvent + "/" + GameManager.maxProgressSummonEvent[i];
                }
            }
            else
            {
                btnCollect[i].SetActive(false);
                Collected[i].SetActive(true);
                clipProgress[i].fillAmount = 1;
                textProgress[i].text = GameManager.maxProgressSummonEvent[i] + "/" + GameManager.maxProgressSummonEvent[i];
            }
            // Each row label formats the localized template with that row's target count as its
            // first format argument.
            textName[i].text = string.Format(ScriptLocalization.Get("Mission/Des_MainMission_63"), GameManager.maxProgressSummonEvent[i].ToString());
        }
    }


    /// <summary>
    /// id picks the row. Nothing here checks progress, because the row's button is only active once
    /// SetProgressAndName finds the target reached. For a row already flagged, a click only runs
    /// the red-point check at the end.
    /// </summary>
    public void OnclickCollect(int id)
    {
        if ((int)GameManager.BonusSummonEvent[id] == 0)
        {
            // The flag is set before the reward is paid, so a repeated click on the same row skips
            // the switch. An id outside 0 to 3 is still flagged but adds nothing.
            GameManager.BonusSummonEvent[id] = 1;
            switch (id)
            {
                case 0:
                    GameManager.totalCoin += 8000;
                    GameManager.LogEarnCurrency("SummonEvent", "Coin", 8000);

                    // Rows 0 to 2 add coins and raid tickets. The notice takes parallel arrays,
                    // with type 0 paired to the coin amount and type 14 to the ticket amount.
                    GameManager.totalTicketRaid += 8;
                    int[] value4 = { 8000, 8 };
                    int[] type4 = { 0, 14 };
                    _systemEvent.ShowNotificeRewardMulti(type4, value4);
                    break;

                case 1:
                    GameManager.totalCoin += 15000;
                    GameManager.LogEarnCurrency("SummonEvent", "Coin", 15000);
                    GameManager.totalTicketRaid += 20;
                    int[] value5 = { 15000, 20 };
                    int[] type5 = { 0, 14};
                    _systemEvent.ShowNotificeRewardMulti(type5, value5);
                    break;

                case 2:
                    GameManager.totalCoin += 30000;
                    GameManager.LogEarnCurrency("SummonEvent", "Coin", 30000);
                    GameManager.totalTicketRaid += 35;
                    int[] value6 = { 30000, 35 };
                    int[] type6 = { 0, 14 };
                    _systemEvent.ShowNotificeRewardMulti(type6, value6);
                    break;
                case 3:
                    // Row 3 pays 5 special leaves and uses the single-reward notice instead.
                    GameManager.totalLeafSpecial += 5;
                    _systemEvent.ShowNotificeReward(20, 5,string.Empty);
                    break;

            }
            // Redraws so the claimed row hides its button and shows Collected.
            SetProgressAndName();
        }
       // Runs on every click, whether or not a reward was claimed.
       _systemEvent.CheckPointRedWeek();
    }
}
