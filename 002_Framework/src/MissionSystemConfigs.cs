using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Mission ids and progress. Ids below 1000 are the system missions (DataController.ListMissionSystem,
/// row i has idMission i); ids from 1000 count the player's activity (ListMissionDaily); the event
/// missions (ListMissionEvent) have their own ids, 0 to 12, and their goals in
/// GameManager.maxprogressEvent.
/// </summary>
public static class MissionSystemConfigs
{
    /// <summary>
    /// Activity counters fired as "MissionSystem", beside those the game fires by number (1001
    /// monsters killed, 1002 chests opened, 1003 shop buys, 1008 bosses killed, 1011 gold dungeon runs).
    /// </summary>
    public static class EVENT_CHECK
    {
        public const int EARN_COINS = 1004;
        public const int NUMBER_OF_COINS_AFTER_CLEARING_STAGE = 1005;
        public const int EARN_GEM = 1006;
        public const int EARN_SOUL = 1007;
    }

    /// <summary>
    /// "MissionSystem" and "MissionEvent" carry (idMission, amount): the amount is added to the
    /// progress of the rows with that id.
    /// </summary>
    public static void RegisterListeners()
    {
        EventManager.RegisterListener("MissionSystem", p =>
        {
            AddProgress(DataController.ListMissionSystem, p);
            AddProgress(DataController.ListMissionDaily, p);
        });
        EventManager.RegisterListener("MissionEvent", p => AddProgress(DataController.ListMissionEvent, p));
    }

    static void AddProgress(List<MissionMain> missions, EventParam p)
    {
        int id = Convert.ToInt32(p.data);
        float amount = p.data2 is ObscuredInt o ? o : Convert.ToSingle(p.data2);
        foreach (MissionMain m in missions)
        {
            if (m.idMission == id)
                m.progress += amount;
        }
    }
}

/// <summary>Achievement ids the lobbies fire as "MissionSystem".</summary>
public static class ConfigAchievement
{
    public static class MISSION_ID
    {
        public const int DAILYDUNGEON = 1010;
    }
}

/// <summary>
/// Event mission ids fired as "MissionEvent" (beside 9 gold dungeon and 12 world boss, fired by number).
/// </summary>
public static class MISSTION_ID
{
    public const int DAILYDUNGEON = 7;
}
