// Stand-in for the Google Play Games plug-in's platform (GooglePlayGames.PlayGamesPlatform). The sign-in
// service is not rebuilt: the player signs in as the name in PLAY_GAMES_PLAYER, and sign-in fails when it
// is unset, as on a phone with no account. Achievements and scores are kept in memory.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        readonly LocalUser user = new LocalUser();
        readonly Dictionary<string, double> achievements = new Dictionary<string, double>();
        readonly Dictionary<string, long> scores = new Dictionary<string, long>();

        /// <summary>Makes the platform Social.Active, once per launch.</summary>
        public static PlayGamesPlatform Activate()
        {
            if (!(Social.Active is PlayGamesPlatform)) Social.Active = new PlayGamesPlatform();
            return (PlayGamesPlatform)Social.Active;
        }

        public static PlayGamesPlatform Instance => Activate();

        public ILocalUser localUser => user;

        public void SignOut()
        {
            user.authenticated = false;
            Debug.Log("Play Games: signed out");
        }

        /// <summary>A fresh access token while signed in, else empty.</summary>
        public string GetToken() => user.authenticated ? Guid.NewGuid().ToString("N") : "";

        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
        {
            if (user.authenticated) achievements[achievementID] = achievements.GetValueOrDefault(achievementID) + steps;
            callback(user.authenticated);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (user.authenticated) achievements[achievementID] = Math.Max(progress, achievements.GetValueOrDefault(achievementID));
            callback(user.authenticated);
        }

        /// <summary>Each board keeps the player's best score.</summary>
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (user.authenticated) scores[board] = Math.Max(score, scores.GetValueOrDefault(board, long.MinValue));
            callback(user.authenticated);
        }

        public void ShowLeaderboardUI()
        {
            Debug.Log("Play Games leaderboards:");
            foreach (KeyValuePair<string, long> score in scores) Debug.Log("  " + score.Key + ": " + score.Value);
        }

        public void ShowAchievementsUI()
        {
            Debug.Log("Play Games achievements:");
            foreach (KeyValuePair<string, double> achievement in achievements) Debug.Log("  " + achievement.Key + ": " + achievement.Value);
        }

        class LocalUser : ILocalUser
        {
            public bool authenticated { get; set; }
            public string userName { get; private set; } = "";

            /// <summary>The answer comes on the next frame, as from the sign-in service.</summary>
            public void Authenticate(Action<bool> callback)
            {
                Engine.Later(() =>
                {
                    string player = Environment.GetEnvironmentVariable("PLAY_GAMES_PLAYER");
                    authenticated = !string.IsNullOrEmpty(player);
                    userName = authenticated ? player : "";
                    Debug.Log(authenticated ? "Play Games: signed in as " + player : "Play Games: sign-in failed, no account");
                    callback(authenticated);
                });
            }
        }
    }
}
