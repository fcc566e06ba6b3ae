/*
 * Shows and pays out event milestones that are all measured against one shared progress counter.
 * Milestone i has its target in maxProgressMissionSpecial[i] and a flag in
 * BonusMissionSpecialEvent[i], where 0 means not yet collected. SetProgressAndName draws every
 * milestone from these values at Start and again after each collect. OnclickCollect sets the flag,
 * adds the reward to the GameManager totals and shows a notice.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
public class ChallengeMissionSpecial : MonoBehaviour
{
    public Text[] textProgress;
    public Image[] clipProgress;
    public Text[]  textName;
    public GameObject[] btnCollect, Collected;
    public SystemEventController _systemEvent;
    // Use this for initialization
    void Start()
    {
        SetProgressAndName();
    }
    void SetProgressAndName()
    {
        // The loop length comes from maxProgressMissionSpecial, so every UI array and
        // BonusMissionSpecialEvent need at least as many entries.
        for (int i =0; i< GameManager.maxProgressMissionSpecial.Length; i++)
        {
            if (GameManager.BonusMissionSpecialEvent[i] == 0)
            {
                if ((int)GameManager.progressMissionSpecialEvent >= GameManager.maxProgressMissionSpecial[i])
                {
                    btnCollect[i].SetActive(true);
                    Collected[i].SetActive(false);
                    clipProgress[i].fillAmount = 1;
                    textProgress[i].text = GameManager.maxProgressMissionSpecial[i] + "/" + GameManager.maxProgressMissionSpecial[i];

                }
                else
                {
                    btnCollect[i].SetActive(false);
                    Collected[i].SetActive(false);
                    // Casting to float before dividing avoids integer division: progress 30
                    // against a target of 60 gives 0.5, not 0.
                    clipProgress[i].fillAmount = (float)(int)GameManager.progressMissionSpecialEvent / GameManager.maxProgressMissionSpecial[i];
                    textProgress[i].text = GameManager.progressMissionSpecialEvent + "/" + GameManager.maxProgressMissionSpecial[i];
                }
            }
            else
            {
                // A collected milestone shows a full bar and the Collected marker, with the collect
                // button hidden.
                btnCollect[i].SetActive(false);
                Collected[i].SetActive(true);
                clipProgress[i].fillAmount = 1;
                textProgress[i].text = GameManager.maxProgressMissionSpecial[i] + "/" + GameManager.maxProgressMissionSpecial[i];
            }
            textName[i].text = string.Format(ScriptLocalization.Get("UIText/txt_Event_CompleteMissionSpecial"), GameManager.maxProgressMissionSpecial[i].ToString());
        }
    }
    public void OnclickCollect(int id)
    {
        // The flag is set before any reward is added, so further clicks on a collected milestone
        // do nothing. Progress is not checked here; the collect button is only shown once the
        // target is reached.
        if (GameManager.BonusMissionSpecialEvent[id] == 0)
        {
            GameManager.BonusMissionSpecialEvent[id] = 1;
            switch (id)
            {
                case 0:
                    GameManager.totalAncientToken += 180;
                    GameManager.totalTicket += 100;
                    // Amounts and type codes are matched by position, and the amounts equal the
                    // increments just added.
                    int[] numbers = new int[] { 180, 100 };
                    int[] types = new int[] { 9, 2 };
                    _systemEvent.ShowNotificeRewardMulti(types, numbers);
                    break;
                case 1:
                    GameManager.totalAncientToken += 320;
                    GameManager.totalTicket += 150;
                    int[] numbers1 = new int[] { 320, 150 };
                    int[] types1 = new int[] { 9, 2 };
                    _systemEvent.ShowNotificeRewardMulti(types1, numbers1);
                    break;
                case 2:
                    GameManager.totalAncientToken += 400;
                    GameManager.totalTicket +=  200;
                    int[] numbers2 = new int[] { 400, 200 };
                    int[] types2 = new int[] { 9, 2 };
                    _systemEvent.ShowNotificeRewardMulti(types2, numbers2);
                    break;
                case 3:
                    GameManager.totalLeafSpecial += 4;
                    // Milestone 3 grants a single reward and uses the single-reward notice. An id
                    // with no case is still marked collected but grants nothing.
                    _systemEvent.ShowNotificeReward(20, 4, string.Empty);
                    break; 
            }
            // Redrawing right away switches this milestone to its Collected state.
            SetProgressAndName();
            _systemEvent.CheckPointRedMonth();
        }
    }
}
