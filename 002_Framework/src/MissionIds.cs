/// <summary>Ids of the event missions ("MissionEvent" triggers) that the lobbies name.</summary>
public enum MISSTION_ID
{
    DAILYDUNGEON = 10
}

/// <summary>Achievement configuration: ids of the system missions ("MissionSystem" triggers).</summary>
public class ConfigAchievement
{
    public enum MISSION_ID
    {
        DAILYDUNGEON = 1012
    }
}
