using GooglePlayGames.BasicApi.Events;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.Native;
using GooglePlayGames.Native.PInvoke;
using UnityEngine;

using UnityEngine.SocialPlatforms;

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
