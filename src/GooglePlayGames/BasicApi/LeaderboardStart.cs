using GooglePlayGames.BasicApi.Events;
using GooglePlayGames.BasicApi.Leaderboard;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.Native;
using GooglePlayGames.Native.Cwrapper;
using GooglePlayGames.Native.PInvoke;
using UnityEngine;

using GooglePlayGames.OurUtils;
using UnityEngine.SocialPlatforms;
using Logger = GooglePlayGames.OurUtils.Logger;
using GooglePlayGames.BasicApi.Quests;
using GooglePlayGames.BasicApi.SavedGame;
using C = GooglePlayGames.Native.Cwrapper.Common;

namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Numbering starts at 1, so an unset LeaderboardStart field holds 0, which is neither
    /// TopScores nor PlayerCentered.
    /// </summary>
    public enum LeaderboardStart
    {
        /// <summary>
        /// Load scores ranked with respect to the top leaderboard scores.
        /// </summary>
        TopScores = 1,

        /// <summary>
        /// Load scores ranked with respect to the player's score, that is, scores nearby (above
        /// and below) the player's score.
        /// </summary>
        PlayerCentered = 2,
    }
}
