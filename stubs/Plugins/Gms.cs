// Stand-in for the Android Gms types that src/Com/Google names: nothing more than those files need.
namespace Com.Google.Android.Gms.Common.Api
{
    public class Status { }
    public class GoogleApiClient { }
    public class PendingResult<R> where R : Result { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class PlayerStats { }

    public class Stats_LoadPlayerStatsResultObject : Stats_LoadPlayerStatsResult
    {
        public Com.Google.Android.Gms.Common.Api.Status getStatus() { return new Com.Google.Android.Gms.Common.Api.Status(); }
        public PlayerStats getPlayerStats() { return new PlayerStats(); }
    }
}
