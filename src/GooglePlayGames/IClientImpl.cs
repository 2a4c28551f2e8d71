using System;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.Native;
using GooglePlayGames.Native.PInvoke;
using UnityEngine;

using GooglePlayGames.OurUtils;
using UnityEngine.SocialPlatforms;
using Logger = GooglePlayGames.OurUtils.Logger;
using GooglePlayGames.BasicApi.SavedGame;
using GooglePlayGames.BasicApi.Quests;
using GooglePlayGames.BasicApi.Events;
using GooglePlayGames.Native.Cwrapper;
using C = GooglePlayGames.Native.Cwrapper.Common;
using GooglePlayGames.Native.Cwrapper.Types;
using Types = GooglePlayGames.Native.Cwrapper.Types;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
    /// <summary>
    /// Platform-specific hooks used to build configuration, token clients and stats requests.
    /// </summary>
    internal interface IClientImpl
    {
        /// <summary>
        /// The stats come back through the callback, paired with a CommonStatusCodes value, rather
        /// than as a return value.
        /// </summary>
        void GetPlayerStats(IntPtr apiClientPtr, Action<CommonStatusCodes, PlayerStats> callback);
        PlatformConfiguration CreatePlatformConfiguration();
        TokenClient CreateTokenClient(string playerId, bool reset);
    }
}
