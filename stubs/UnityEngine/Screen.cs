// Stand-in for the engine's Screen (only the sleep timeout so far) and SleepTimeout constants.
// There is no display here: the setting is kept for whoever reads it.
namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>Seconds before the screen dims, or a SleepTimeout constant; the system's choice at start.</summary>
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}
