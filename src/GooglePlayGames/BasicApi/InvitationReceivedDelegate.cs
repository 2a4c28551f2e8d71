using UnityEngine;

namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Encapsulates the data for a invitation received callback
    /// </summary>
    /// <param name="invitation">The invitation that was received</param>
    /// <param name="shouldAutoAccept">If set to <c>true</c> the library proposes the invitation should be auto accepted.
    /// This is based on the presence of the extra data that the library adds to the invitation.
    ///
    /// The Google Play games plugin can only be doing exactly one of FindMatch|AcceptInvitation|RealTimeMultiplayer
    /// at any given time.  If the user tries to do two at the same time then the library responds with error.
    /// For this reason, the library doesn't have the best user experience with Invitations.  It's impossible for
    /// the library to know of the user is likely in a multiplayer state (i.e. currently using the library or in the
    /// process of matchmaking).
    /// </param>
    public delegate void InvitationReceivedDelegate(GooglePlayGames.BasicApi.Multiplayer.Invitation invitation,
                                                    bool shouldAutoAccept);
}
