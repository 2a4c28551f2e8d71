// Stand-in for the RevMob ad plug-in: the ad service is not rebuilt. A session starts at once and its
// listener hears SessionIsStarted on the next frame; showing an ad logs a line.
using System.Collections.Generic;
using UnityEngine;

public interface IRevMobListener
{
    void SessionIsStarted();
}

public class RevMob
{
    /// <summary>Starts a session for the listener on the object of that name.</summary>
    public static RevMob Start(Dictionary<string, string> appIds, string gameObjectName)
    {
        Engine.Later(() => (GameObject.Find(gameObjectName)?.GetComponent(typeof(IRevMobListener)) as IRevMobListener)?.SessionIsStarted());
        return new RevMob();
    }

    public RevMobFullscreen CreateFullscreen() => new RevMobFullscreen();

    public RevMobFullscreen CreateVideo() => new RevMobFullscreen();
}

public class RevMobFullscreen
{
    public void Show() => Debug.Log("Ad: full-screen");

    public void ShowVideo() => Debug.Log("Ad: video");
}

public class RevMobPopup { }

public class RevMobLink { }

public class RevMobBanner { }
