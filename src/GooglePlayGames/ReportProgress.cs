/*
 * Delegate shape for reporting a double progress value against a string id, with a bool outcome
 * passed back through a callback.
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
    internal delegate void ReportProgress(string id, double progress, Action<bool> callback);
}
