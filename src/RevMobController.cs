/*
 * Keeps one ad controller alive across scene loads, starts the RevMob session and receives its
 * listener callbacks. Once the session starts it preloads a fullscreen ad and a video. Player
 * calls ShowFullScreenAd after each death, and every ad shown is replaced with a fresh one so the
 * next death has one ready.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RevMobController : MonoBehaviour, IRevMobListener
{
	private static readonly Dictionary <string, string> appIds = new Dictionary<string, string> {
		{ "Android", "REVMOB_APP_ID"},
		{ "IOS",     "REVMOB_APP_ID"}
	};

	private RevMob revmob;

	// Useful links
	RevMobFullscreen fullscreen;
	RevMobFullscreen video;
	RevMobFullscreen rewardedVideo;
	RevMobPopup popup;
	RevMobLink link;
	RevMobLink button;

	// Banners
	RevMobBanner banner;
	RevMobBanner customBanner;
	RevMobBanner bannerForOrientation;
	RevMobBanner loadedBanner;

	/// <summary>
	/// Set in SessionIsStarted; until then, SessionNotStarted keeps retrying the start.
	/// </summary>
	bool sessionIsStarted = false;

	static RevMobController instance;

    void Awake()
    {
        // One controller outlives scene loads; the copy that a reloaded scene brings is destroyed.
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;

        // sessionIsStarted is always false in Awake, so the one controller starts a session.
        if (!sessionIsStarted)
			revmob = RevMob.Start(appIds, "RevMobController");
		DontDestroyOnLoad(gameObject);
    }

	/// <summary>
	/// The first death shows nothing, since Player raises playerDeathCount before calling here. On
	/// deaths 5, 10, 15 and 20 a loaded video plays; any other death, or one with no video, shows
	/// the fullscreen ad. If neither ad exists, both are created for next time and nothing is
	/// shown.
	/// </summary>
	public void ShowFullScreenAd ()
	{
        if (Player.playerDeathCount > 1)
        {

            if (video != null && (Player.playerDeathCount == 5 || Player.playerDeathCount == 10 || Player.playerDeathCount == 15 || Player.playerDeathCount == 20))
            {
                video.ShowVideo();
                video = revmob.CreateVideo();
            }
            else if (fullscreen != null)
            {
                fullscreen.Show();
                fullscreen = revmob.CreateFullscreen();
            }
            else
            {
                video = revmob.CreateVideo();
                fullscreen = revmob.CreateFullscreen();
            }
        }
	}

	public void SessionIsStarted()
	{
        fullscreen = revmob.CreateFullscreen();
        video = revmob.CreateVideo();

        sessionIsStarted = true;
	}

	/// <summary>
	/// Starts the session again for as long as SessionIsStarted has not run.
	/// </summary>
	public void SessionNotStarted(string message)
	{
        if (!sessionIsStarted)
            revmob = RevMob.Start(appIds, "RevMobController");
	}

	public void AdDidReceive(string revMobAdType)
	{
		if (revMobAdType.Equals ("Fullscreen") && fullscreen != null) {
		}
	}

	/// <summary>
	/// A failed fullscreen load is requested again at once.
	/// </summary>
	public void AdDidFail(string revMobAdType)
	{
        if(revMobAdType.Equals ("Fullscreen"))
			fullscreen = revmob.CreateFullscreen();
	}

	public void AdDisplayed(string revMobAdType)
	{
	}

	public void UserClickedInTheAd(string revMobAdType)
	{
	}

	public void UserClosedTheAd(string revMobAdType)
	{
	}

	public void VideoLoaded() {}
	public void VideoNotCompletelyLoaded() {}
	public void VideoStarted() {}
	public void VideoFinished() {}

	public void RewardedVideoLoaded() {}
	public void RewardedVideoNotCompletelyLoaded() {}
	public void RewardedVideoStarted() {}
	public void RewardedVideoFinished() {}
	public void RewardedVideoCompleted () {}

	public void RewardedPreRollDisplayed() { }
}
