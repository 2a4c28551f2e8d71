using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.Native;
using GooglePlayGames.Native.PInvoke;
using UnityEngine;

using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi.Events;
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
