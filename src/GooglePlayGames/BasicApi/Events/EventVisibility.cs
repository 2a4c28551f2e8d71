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

namespace GooglePlayGames.BasicApi.Events
{
    /// <summary>
    /// The visibility of an event. The player may change the visibility of events in the app settings.
    /// </summary>
    public enum EventVisibility
    {
        /// <summary>
        /// This event has been hidden from display.
        /// </summary>
        Hidden = 1,

        /// <summary>
        /// This event is visible to the user.
        /// </summary>
        Revealed = 2,
    }
}
