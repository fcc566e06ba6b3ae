/// <summary>The ids of the system missions that pickups advance ("MissionSystem" events).</summary>
public static class MissionSystemConfigs
{
    public static class EVENT_CHECK
    {
        public const int EARN_COINS = 19;
        public const int NUMBER_OF_COINS_AFTER_CLEARING_STAGE = 20;
        public const int EARN_GEM = 21;
        public const int EARN_SOUL = 22;
    }
}
