/*
 * Internal interface for platform-specific client pieces: fetching player stats from a native API
 * client pointer through a callback, and creating platform configuration and token clients.
 */
using System;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.Native;
using GooglePlayGames.Native.PInvoke;
using UnityEngine;

using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi.Events;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
    internal interface IClientImpl
    {
        void GetPlayerStats(IntPtr apiClientPtr, Action<CommonStatusCodes, PlayerStats> callback);
        PlatformConfiguration CreatePlatformConfiguration();
        TokenClient CreateTokenClient(string playerId, bool reset);
    }
}
