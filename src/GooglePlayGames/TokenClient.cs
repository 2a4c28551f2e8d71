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
    /// <summary>
    /// The email can be fetched two ways: the blocking overload belongs on background threads, and
    /// the callback overload on the UI thread. The access token has only the blocking form, and
    /// GetIdToken reports through idTokenCallback.
    /// </summary>
    internal interface TokenClient
    {
        /// <summary>
        /// Returns the account email.
        /// This method may block, so it is imperitive it is not called on the UI thread.
        /// </summary>
        /// <returns>The email.</returns>
        string GetEmail();

        /// <summary>
        /// Asynchronously returns the account email. This method is safe to call from the UI thread.
        /// </summary>
        void GetEmail(System.Action<CommonStatusCodes, string> callback);

        /// <summary>
        /// Returns the access token.
        /// This method may block, so it is imperitive it is not called on the UI thread.
        /// </summary>
        string GetAccessToken();

        /// <summary>
        /// This call will set the ID Token on the _clientImpl.
        /// This method is safe to call on any thread.
        /// </summary>
        void GetIdToken(string serverClientId, Action<string> idTokenCallback);

        void SetRationale(string rationale);
    }
}
