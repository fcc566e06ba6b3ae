/*
 * Shows and pays out the tiers of a collect-ingot event. Tier i has its goal in
 * GameManager.maxProgressCollectIngot[i] and a claim flag in
 * GameManager.BonusCollectIngotEvent[i], where 0 means not yet claimed. Each UI array is indexed
 * in parallel with those. SetProgressAndName draws every tier on Start and again after each claim.
 * OnclickCollect marks a tier as claimed, adds its rewards to the GameManager totals, shows them
 * through _systemEvent and then redraws.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class CollectIngotEvent : MonoBehaviour
{
    /// <summary>
    /// Each UI array needs at least as many entries as GameManager.maxProgressCollectIngot, because
    /// SetProgressAndName indexes all of them with the same i.
    /// </summary>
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

    void SetProgressAndName()
    {
        for (int i = 0; i < GameManager.maxProgressCollectIngot.Length; i++)
        {
            if (GameManager.BonusCollectIngotEvent[i] == 0)
            {
                // Once the goal is reached, the button appears and the bar and text are capped at
                // the goal, so progress 15 against goal 10 reads 10/10.
                if (GameManager.progressCollectIngotEvent >= GameManager.maxProgressCollectIngot[i])
                {
                    btnCollect[i].SetActive(true);
                    Collected[i].SetActive(false);
                    clipProgress[i].fillAmount = 1;
                    textProgress[i].text = GameManager.maxProgressCollectIngot[i] + "/" +
                                        GameManager.maxProgressCollectIngot[i];
                }

                else
                {
                    btnCollect[i].SetActive(false);
                    Collected[i].SetActive(false);

                    // The cast makes this a fractional division, so progress 3 of goal 10 fills
                    // 0.3 of the bar.
                    clipProgress[i].fillAmount = (float)GameManager.progressCollectIngotEvent / GameManager.maxProgressCollectIngot[i];
                    textProgress[i].text = GameManager.progressCollectIngotEvent + "/" +
                                           GameManager.maxProgressCollectIngot[i];
                }
            }

            else
            {
                // Claimed goals show the Collected marker and a full bar, with no button.
                btnCollect[i].SetActive(false);
                Collected[i].SetActive(true);
                clipProgress[i].fillAmount = 1;
                textProgress[i].text = GameManager.maxProgressCollectIngot[i] + "/" +
                                       GameManager.maxProgressCollectIngot[i];
            }
            
            // The localized template gets the tier's goal as its only format argument.
            textName[i].text = string.Format(ScriptLocalization.Get("UIText/txt_Event_CollectIngot"), GameManager.maxProgressCollectIngot[i].ToString());
        }
    }

    public void OnclickCollect(int id)
    {
        // Clicks on a claimed tier do nothing. The flag is set before any reward is added, so a
        // tier pays out at most once.
        if (GameManager.BonusCollectIngotEvent[id] == 0)
        {
            GameManager.BonusCollectIngotEvent[id] = 1;

            // Only ids 0 to 3 grant rewards. Any other id still sets its flag and redraws.
            switch (id)
            {
                case 0:
                    GameManager.totalCoin += 12000;
                    GameManager.LogEarnCurrency("CollectIngotEvent","Coin",12000);
                    _systemEvent.ShowNotificeReward(0, 12000);
                    break;
                case 1:
                    GameManager.totalCoin += 40000;
                    GameManager.LogEarnCurrency("CollectIngotEvent","Coin",40000);

                    GameManager.MaterialCondition[1] += 1;
                    GameManager.totalLeafSpecial += 1;

                    // The numbers and types arrays are parallel: entry k pairs amount numbers[k]
                    // with type types[k].
                    int[] numbers1 = new int[3] {40000, 1, 1};
                    int[] types1 = new int[3] {0, 4, 4000};

                    _systemEvent.ShowNotificeRewardMulti(types1, numbers1);
                    break;
                case 2:
                    GameManager.totalCoin += 70000;
                    GameManager.LogEarnCurrency("CollectIngotEvent","Coin",70000);

                    GameManager.MaterialCondition[1] += 1;
                    GameManager.totalLeafSpecial += 1;

                    int[] numbers2 = new int[3] {70000, 1, 1};
                    int[] types2 = new int[3] {0, 4, 4000};

                    _systemEvent.ShowNotificeRewardMulti(types2, numbers2);
                    break;
                
                // Tier 3 adds no coins and, unlike the others, is not logged through
                // LogEarnCurrency.
                case 3:
                    GameManager.totalLeafSpecial += 3;
                    GameManager.MaterialCondition[1] += 2;

                    int[] numbers3 = new int[2] {2, 3};
                    int[] types3 = new int[2] {4, 4000};

                    _systemEvent.ShowNotificeRewardMulti(types3, numbers3);
                    break;

            }
            
            // The redraw swaps the claimed tier's button for its Collected marker before
            // CheckPointRedMonth runs on _systemEvent.
            SetProgressAndName();
            
            _systemEvent.CheckPointRedMonth();
        }
    }
}
