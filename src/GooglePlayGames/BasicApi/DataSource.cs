using GooglePlayGames.BasicApi.Events;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.Native;
using GooglePlayGames.Native.PInvoke;
using UnityEngine;

using UnityEngine.SocialPlatforms;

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
