// Stand-in for the Google Play services Java types that the game's Com/Google/Android/Gms
// interfaces name (Status, PendingResult, GoogleApiClient, Stats_LoadPlayerStatsResultObject).
// Nothing in the game calls a member of them, so they are the bare types; there are no
// Google Play services on this machine.
namespace Com.Google.Android.Gms.Common.Api
{
    public class Status { }

    public class PendingResult<R> { }

    public class GoogleApiClient { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class Stats_LoadPlayerStatsResultObject { }
}
