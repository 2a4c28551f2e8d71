using System;
using System.Collections.Generic;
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
    /// Provides callers access to events which can be shown when the game starts or
    /// from the in-game UI.
    /// </summary>
    public interface IEventsClient
    {
        /// <summary>
        /// Fetches all events that are defined for the currently signed in player.
        /// </summary>
        /// <param name="source">The source of the events.</param>
        /// <param name="callback">The callback to invoked when the fetch completes.</param>
        void FetchAllEvents(DataSource source, Action<ResponseStatus, List<IEvent>> callback);

        /// <summary>
        /// Fetches the event with the passed eventId.
        /// </summary>
        /// <param name="source">Source of the event.</param>
        /// <param name="eventId">Id of the event to load.</param>
        /// <param name="callback">The callback to invoke when the fetch completes.</param>
        void FetchEvent(DataSource source, string eventId, Action<ResponseStatus, IEvent> callback);

        /// <summary>
        /// Increment the event by the specified number of steps if the event is an incremental event type.
        /// Does nothing if not an incremental event.
        /// </summary>
        /// <param name="eventId">Id of the incremental event to update.</param>
        /// <param name="stepsToIncrement">Steps to increment the currently accumulated steps on the event.</param>
        void IncrementEvent(string eventId, uint stepsToIncrement);
    }
}
