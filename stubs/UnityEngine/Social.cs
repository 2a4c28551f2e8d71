// Stand-in for Unity's social API (UnityEngine.Social, UnityEngine.SocialPlatforms): every call is
// passed on to the active platform, which a plug-in sets.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        /// <summary>
        /// Left unset, this property stays null and every call below throws; Unity's own getter
        /// instead falls back to a default local platform.
        /// </summary>
        public static ISocialPlatform Active { get; set; }
        public static ILocalUser localUser => Active.localUser;

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
        public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
        public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        string userName { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowLeaderboardUI();
        void ShowAchievementsUI();
    }
}
