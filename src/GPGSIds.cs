/*
 * Holds the survival leaderboard id as a compile-time string constant.
 */
using GooglePlayGames.BasicApi.Events;
using GooglePlayGames.Native.PInvoke;
using UnityEngine;

public static class GPGSIds
{
    public const string leaderboard_survival = "LEADERBOARD_ID_PLACEHOLDER";
}
