/*
 * Displays one event mission and lets the player claim it or go to it. SetMissionEvent stores the
 * mission and redraws it. SetBtnAndBonus picks one of three states from starMission and progress:
 * claimed, finished but unclaimed, or in progress.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class MissionEvent : MonoBehaviour
{
    MissionMain _Mission;
    public GameObject btnReceive, Received, btnGo;
    public Image clipProgress;
    public Text textDesMission, textProgress;
    public SystemEventController _systemEvent;
    public void SetMissionEvent(MissionMain _mis)
    {
        _Mission = _mis;
        SetTextNameMission();
        SetBtnAndBonus();
    }
    void SetTextNameMission()
    {
        // Mission ids start at 0 but the keys start at 1, so id 0 reads
        // Mission/Des_EventMission_1.
        textDesMission.text = ScriptLocalization.Get("Mission/Des_EventMission_" + (_Mission.idMission + 1));
        
    }
    public void SetBtnAndBonus()
    {
        if (_Mission.starMission < 1)
        {
            if (_Mission.progress >= GameManager.maxprogressEvent[_Mission.idMission])
            {
                btnReceive.SetActive(true);
                btnGo.SetActive(false);
                textProgress.text = GameManager.maxprogressEvent[_Mission.idMission] + "/" + GameManager.maxprogressEvent[_Mission.idMission];
                clipProgress.fillAmount = 1;
            }
            else
            {
                btnReceive.SetActive(false);
                btnGo.SetActive(true);
                clipProgress.fillAmount = _Mission.progress / GameManager.maxprogressEvent[_Mission.idMission];
                textProgress.text = _Mission.progress + "/" + GameManager.maxprogressEvent[_Mission.idMission];

            }
            Received.SetActive(false);
        }
        else
        {
            btnReceive.SetActive(false);
            Received.SetActive(true);
            btnGo.SetActive(false);
            clipProgress.fillAmount = 1;
            // The progress text is hidden in the claimed state, and no code in this class shows it
            // again.
            textProgress.gameObject.SetActive(false);
        }
    }
    public void OnclickReceive()
    {
        // Progress is not checked here; the receive button is only active once progress reaches
        // the target, and the redraw below hides it after the claim.
        _Mission.starMission++;
        GameManager.numberSnowman++;
        SetBtnAndBonus();
    }
    public void OnclickGo()
    {
        _systemEvent.GotoMission(_Mission.idMission);
    }
}
