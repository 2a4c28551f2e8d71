using GooglePlayGames.BasicApi.Events;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.Native;
using GooglePlayGames.Native.PInvoke;
using UnityEngine;
using UnityEngine.SocialPlatforms;


namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Members start at 1, so default(LeaderboardCollection) is 0 and matches neither Public nor
    /// Social. Set the value explicitly.
    /// </summary>
    public enum LeaderboardCollection
    {
        /// <summary>
        /// Public leaderboards contain scores from all players
        /// </summary>
        Public = 1,

        /// <summary>
        /// Social leaderboards contain scores from players in the currently logged-in player's
        /// social circles.
        /// </summary>
        Social = 2,
    }
}
