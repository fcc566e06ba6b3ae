using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The stage's mission box on the battle HUD: the stage it names, its three missions (stage
/// mission table, one per HUD slot) and whether its challenges show. The HUD raises each mission
/// kind's event when the stage ends and when the mission panel opens
/// (UIGamePlayController.checkEventStage); each slot's mission is then judged and reported, with
/// its progress, through MissionGamePlayController.Complete or Fail.
/// </summary>
public class TextMissionGamePlay : MonoBehaviour
{
    /// <summary>The event of each mission kind, by idMission.</summary>
    static readonly string[] eventMission = { "HealthTeam", "UseLeader", "UseHeroInBattle", "UseOneHero", "FinishStageWithTime", "HeroesBattle", "NeverDie" };
    public int idStage = -1;
    public bool isShowChallenge;
    public Text[] textDesMission;
    MissionGamePlay _mission;
    readonly List<Action<EventParam>> listeners = new List<Action<EventParam>>();

    public void SetNameMission(int stage)
    {
        idStage = stage;
        _mission = DataController.GetMissionGamePlayByIDStage(stage);
        for (int i = 0; i < textDesMission.Length; i++)
        {
            int idPos = i;
            textDesMission[i].text = string.Format(I2.Loc.ScriptLocalization.Get("Mission/Des_GamePlayMission_" + _mission.idMission[i]), _mission.count[i]);
            listeners.Add(p => CheckMission(idPos, p));
            EventManager.RegisterListener(eventMission[_mission.idMission[i]], listeners[i]);
        }
    }

    public void SetTextChallenge(int stage, bool isShow)
    {
        idStage = stage;
        isShowChallenge = isShow;
    }

    void OnDestroy()
    {
        for (int i = 0; i < listeners.Count; i++)
        {
            EventManager.RemoveListener(eventMission[_mission.idMission[i]], listeners[i]);
        }
    }

    /// <summary>
    /// A slot's mission against what its event carries (team health in percent, NeverDie 1 when
    /// every hero lives) or the team (GameManager.heroesBattle, its first hero the leader) and the
    /// HUD's clock. The goal (count) is a percent, a hero id, a number of heroes or seconds.
    /// </summary>
    void CheckMission(int idPos, EventParam param)
    {
        int idMission = _mission.idMission[idPos], count = _mission.count[idPos];
        int heroes = 0, leader = -1;
        foreach (int idHero in GameManager.heroesBattle)
        {
            if (idHero != -1)
            {
                if (heroes == 0) leader = idHero;
                heroes++;
            }
        }
        int progress;
        bool isComplete;
        switch (idMission)
        {
            case 0:
                progress = (int)param.data;
                isComplete = progress >= count;
                break;
            case 1:
                progress = leader;
                isComplete = leader == count;
                break;
            case 2:
                progress = Array.IndexOf(GameManager.heroesBattle, count) >= 0 ? 1 : 0;
                isComplete = progress == 1;
                break;
            case 3:
                progress = heroes;
                isComplete = heroes == 1;
                break;
            case 4:
                UIGamePlayController hud = GetComponentInParent<UIGamePlayController>();
                progress = (int)(hud.timeBattle - hud.curTimeBattle);
                isComplete = progress <= count;
                break;
            case 5:
                progress = heroes;
                isComplete = heroes >= count;
                break;
            default:
                progress = (int)param.data;
                isComplete = progress == 1;
                break;
        }
        if (isComplete)
        {
            MissionGamePlayController.Complete(idMission, idPos, progress);
        }
        else
        {
            MissionGamePlayController.Fail(idMission, idPos, progress);
        }
    }
}
