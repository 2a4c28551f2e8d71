// Stand-in declarations for the Google Play Games plug-in types that the game's plug-in files name and do
// not hold. Nothing calls any of their members, so they have none.
namespace GooglePlayGames.Native
{
    public enum CommonStatusCodes { }
}

namespace GooglePlayGames.Native.PInvoke
{
    public class PlatformConfiguration { }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayerStats { }

    public enum ResponseStatus { }
}

namespace GooglePlayGames.BasicApi.Events
{
    public interface IEvent { }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Invitation { }
}

namespace Com.Google.Android.Gms.Common.Api
{
    public class Status { }

    public class PendingResult<R> { }

    public class GoogleApiClient { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class PlayerStats { }

    public class Stats_LoadPlayerStatsResultObject { }
}
