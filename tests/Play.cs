using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the game through the host, as a player does, one fresh launch a test.</summary>
public abstract class Play
{
    protected static readonly Game Game = new Game();

    /// <summary>A fresh launch at the scene, signed in as the player (null: no account on the phone).</summary>
    protected static void Launch(string player = "Ann", string scene = "Menu")
    {
        Environment.SetEnvironmentVariable("PLAY_GAMES_PLAYER", player);
        PlayerPrefs.DeleteAll();
        SoundController.muted = false;
        Player.playerDeathCount = 0;
        UnityEngine.Random.InitState(7);
        Game.Start(scene);
        Game.Wait(0.05f);
    }

    /// <summary>The menu's Start Game; quiet holds the spawners back so the test places what it needs.</summary>
    protected static void Level(string player = "Ann", bool quiet = true)
    {
        Launch(player);
        Game.Click("Menu.StartGame");
        Game.Wait(Game.FrameSeconds);
        if (quiet)
        {
            Controller.StopCoroutine("SpawnEnemies");
            Controller.StopCoroutine("SpawnObjects");
        }
        Game.Wait(0.05f);
    }

    protected static T Get<T>() where T : class => UnityEngine.Object.FindObjectOfType(typeof(T)) as T;
    protected static Player Hero => Get<Player>();
    protected static GameController Controller => Get<GameController>();
    protected static GameObject Walker => Controller.enemiesStandard[0];
    protected static GameObject Burning => Controller.enemiesStandard[2];
    protected static EnemyController Drops => Walker.GetComponent<EnemyController>();

    protected static GameObject Spawn(GameObject prefab, float x, float y) =>
        UnityEngine.Object.Instantiate(prefab, new Vector3(x, y, y), Quaternion.identity);

    protected static GameObject Spawn(Transform prefab, float x, float y) => Spawn(prefab.gameObject, x, y);

    protected static GameObject[] Clones(string name) => Engine.Roots.Where(o => o.name == name + "(Clone)").ToArray();

    protected static bool Logged(string line) => Game.Log.Contains(line);

    /// <summary>Runs frames until the condition holds, at most the given seconds.</summary>
    protected static void WaitUntil(Func<bool> condition, float seconds = 5)
    {
        for (int frame = 0; frame < seconds / Game.FrameSeconds && !condition(); frame++) Game.Wait(Game.FrameSeconds);
        Assert.True(condition());
    }

    /// <summary>Releases the key and runs the frame that reads it.</summary>
    protected static void Press(KeyCode key)
    {
        Game.Key(key);
        Game.Wait(Game.FrameSeconds);
    }

    /// <summary>A one-finger swipe on the right half of the screen.</summary>
    protected static void Swipe(float dx, float dy)
    {
        Game.Touch(0, TouchPhase.Began, 1400, 540);
        Game.Wait(Game.FrameSeconds);
        Game.Touch(0, TouchPhase.Ended, 1400 + dx, 540 + dy);
        Game.Wait(Game.FrameSeconds);
    }

    /// <summary>Waits for the melee arrow and returns the swipe it asks for.</summary>
    protected static (float dx, float dy) Arrow()
    {
        WaitUntil(() => Engine.Roots.Any(o => o.name.StartsWith("Arrow")));
        string arrow = Engine.Roots.First(o => o.name.StartsWith("Arrow")).name;
        return arrow == "ArrowRight(Clone)" ? (300, 0) : arrow == "ArrowLeft(Clone)" ? (-300, 0) : arrow == "ArrowUp(Clone)" ? (0, 300) : (0, -300);
    }

    protected static Animator Animator(GameObject o) => o.GetComponent<Animator>();

    /// <summary>Sound is off, kept under "mutekey", and the unmute button shows in place of mute.</summary>
    protected static void AssertMuted(GameObject muteBtn, GameObject unMuteBtn)
    {
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal(1, PlayerPrefs.GetInt("mutekey"));
        Assert.True(unMuteBtn.activeSelf && !muteBtn.activeSelf);
    }
}
