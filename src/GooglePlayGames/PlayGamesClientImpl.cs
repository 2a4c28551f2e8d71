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
    /// Reports progress for the item named by id. The callback receives a bool outcome once the
    /// report finishes.
    /// </summary>
    internal delegate void ReportProgress(string id, double progress, Action<bool> callback);
}
