/*
 * Binds each event mission slot to its mission data and reorders the slots each time the panel is
 * enabled.
 */
using UnityEngine;

public class ChallengeEventController : MonoBehaviour
{
    public MissionEvent[] _missionEvent;

    void OnEnable()
    {
        LoadMissionEvent();
    }

    void LoadMissionEvent()
    {
        for (int i = 0; i < _missionEvent.Length; i++)
        {
            for (int j = 0; j < DataController.ListMissionEvent.Count; j++)
            {
                // Slot i shows the mission whose id equals GameManager.idMissionEvent[i]. Claimed
                // missions move to the bottom and finished unclaimed ones to the top. Because
                // slots are handled in order, a finished slot that comes later ends up above an
                // earlier one.
                if (DataController.ListMissionEvent[j].idMission == GameManager.idMissionEvent[i])
                {
                    _missionEvent[i].SetMissionEvent(DataController.ListMissionEvent[j]);
                    if (DataController.ListMissionEvent[j].starMission <= 0)
                    {
                        if (DataController.ListMissionEvent[j].progress >= 
                            (int)GameManager.maxprogressEvent[DataController.ListMissionEvent[j].idMission])
                        {
                            _missionEvent[i].transform.SetAsFirstSibling();
                        }
                    }
                    else
                    {
                        _missionEvent[i].transform.SetAsLastSibling();
                    }
                }
            }
        }
    }
}
