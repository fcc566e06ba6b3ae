using System;
using UnityEngine;

/// <summary>The stage missions' outcome events (mission id, HUD slot, progress) that the battle HUD listens to.</summary>
public class MissionGamePlayController : MonoBehaviour
{
    public static event Action<int, int, int> OnMissionCompleted;
    public static event Action<int, int, int> OnMissionFailed;

    public static void Complete(int idMission, int idPos, int count)
    {
        OnMissionCompleted?.Invoke(idMission, idPos, count);
    }

    public static void Fail(int idMission, int idPos, int count)
    {
        OnMissionFailed?.Invoke(idMission, idPos, count);
    }
}
