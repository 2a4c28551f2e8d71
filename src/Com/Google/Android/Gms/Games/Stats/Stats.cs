using Com.Google.Android.Gms.Games.Stats;
using UnityEngine;

namespace Com.Google.Android.Gms.Games.Stats
{
    /// <summary>
    /// This adds player stats to a Result's status. The stats are a snapshot and do not change
    /// after loading.
    /// </summary>
    public interface Stats_LoadPlayerStatsResult : global::Com.Google.Android.Gms.Common.Api.Result
    {

        /// <summary>
        /// Returns the data
        /// </summary>
        /// <returns>
        /// <para>The requested data. This is a copy of the player stats so it will not be updated (i.e. it is effectively a snapshot).</para>
        /// </returns>
        /// <java-name>
        /// getPlayerStats
        /// </java-name>
        global::Com.Google.Android.Gms.Games.Stats.PlayerStats getPlayerStats();
    }

    /// <summary>
    /// Interface for accessing stats
    /// </summary>
    /// <java-name>
    /// com/google/android/gms/games/stats/Stats
    /// </java-name>
	public interface Stats
    {
		/// <summary>
		/// Returns a pending result rather than the stats themselves, which arrive when it
		/// completes. It needs a GoogleApiClient.
		/// </summary>
		global::Com.Google.Android.Gms.Common.Api.PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(global::Com.Google.Android.Gms.Common.Api.GoogleApiClient arg_GoogleApiClient_1, bool arg_bool_2);
    }
}
