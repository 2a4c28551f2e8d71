using GooglePlayGames.BasicApi.Events;
using GooglePlayGames.BasicApi.Leaderboard;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.Native;
using GooglePlayGames.Native.Cwrapper;
using GooglePlayGames.Native.PInvoke;
using UnityEngine;

using GooglePlayGames.OurUtils;
using UnityEngine.SocialPlatforms;
using Logger = GooglePlayGames.OurUtils.Logger;
using GooglePlayGames.BasicApi.Quests;
using GooglePlayGames.BasicApi.SavedGame;
using C = GooglePlayGames.Native.Cwrapper.Common;
using Achievement = GooglePlayGames.BasicApi.Achievement;

namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Indicates whether to read data from cache or from network.
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        /// Read from the cache or the network, depending on the state of the data.
        /// </summary>
        ReadCacheOrNetwork = 0,

        /// <summary>
        /// Only reach from the network, a failure will occur if the client is not able to read from
        /// the network.
        /// </summary>
        ReadNetworkOnly = 1,
    }
}
