using GooglePlayGames.BasicApi.Events;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.Native;
using GooglePlayGames.Native.PInvoke;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Values run from 1 to 3. A default-initialized field is 0 and names no time span.
    /// </summary>
    public enum LeaderboardTimeSpan
    {
        /// <summary>
        /// Load scores for just today.
        /// </summary>
        Daily = 1,

        /// <summary>
        /// Load scores for the last full week.
        /// </summary>
        Weekly = 2,

        /// <summary>
        /// Load all time scores.
        /// </summary>
        AllTime = 3,
    }
}
