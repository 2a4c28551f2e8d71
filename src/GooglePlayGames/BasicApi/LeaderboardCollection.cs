using GooglePlayGames.BasicApi.Events;
using GooglePlayGames.BasicApi.Leaderboard;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.Native;
using GooglePlayGames.Native.Cwrapper;
using GooglePlayGames.Native.PInvoke;
using UnityEngine;
using UnityEngine.SocialPlatforms;

using GooglePlayGames.OurUtils;
using Logger = GooglePlayGames.OurUtils.Logger;
using GooglePlayGames.BasicApi.Quests;
using GooglePlayGames.BasicApi.SavedGame;
using C = GooglePlayGames.Native.Cwrapper.Common;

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
