/*
 * Plays a level through the inputs a player could give: screen touches, clicks on named handlers,
 * key presses and waits of game time. It then checks scene roots, on-screen texts, log lines and
 * static game counters. Every test first calls Level() or Launch() from Play before acting. Checks
 * such as totalKills equalling 1 after one kill hold only if that start leaves the static counters
 * at zero. Waits and spawn positions are tuned to the scene, so a shorter or longer wait can miss
 * an event or catch a later one.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>What the level does, each reached the way a player reaches it.</summary>
public class LevelTests : Play
{
    [Fact]
    public void EnemyWaves()
    {
        // With quiet: false the level runs its own waves and props. Tests that call plain Level()
        // place every enemy themselves with Spawn.
        Level(quiet: false);
        Game.Wait(12);
        // Props also carry an EnemyController with isObject set, so the filter leaves them out and
        // counts only real enemies.
        GameObject[] enemies = Engine.Roots.Where(o => o.GetComponent<EnemyController>() is EnemyController e && !e.isObject).ToArray();
        Assert.NotEmpty(enemies);
        // Half the visible width is aspect × orthographicSize. At 16:9 and size 5 (the size
        // Effects assumes) that is 8.89, so spawnX is 10.89 and every enemy must sit below 10.79
        // on x.
        float spawnX = Camera.main.aspect * Camera.main.orthographicSize + 2;
        Assert.All(enemies, e => Assert.InRange(e.transform.position.x, -100, spawnX - 0.1f));
        Assert.All(enemies, e => Assert.InRange(e.transform.position.y, -1.6f, 4));
    }

    [Fact]
    public void Props()
    {
        Level(quiet: false);
        Game.Wait(30);
        // Instantiate adds "(Clone)" to the prefab name, so this matches a barrel or crate the
        // level spawned by itself within 30 s.
        Assert.Contains(Engine.Roots, o => o.name == "Barrel(Clone)" || o.name == "Crate(Clone)");
    }

    [Fact]
    public void Moving()
    {
        Level();
        // Finger 0 goes down on the right and finger 1 on the left. After 1.5 s the hero must
        // stand within 0.2 of (-3.36, 3.33).
        Game.Touch(0, TouchPhase.Began, 1500, 540);
        Game.Touch(1, TouchPhase.Began, 300, 900);
        Game.Wait(1.5f);
        Vector3 at = Hero.transform.position;
        Assert.InRange(at.y, 3.33f - 0.2f, 3.33f + 0.2f);
        Assert.InRange(at.x, -3.36f - 0.2f, -3.36f + 0.2f);
        // The hero's z follows its y with a -0.6 offset, checked to three places: y 3.33 gives z
        // 2.73.
        Assert.Equal(at.y - 0.6f, at.z, 3);

        // Dragging finger 1 down to 1080 pixels brings the hero up to about y 4, the top of the
        // range EnemyWaves allows.
        Game.Touch(1, TouchPhase.Moved, 300, 1080);
        Game.Wait(1);
        Assert.InRange(Hero.transform.position.y, 3.9f, 4.1f);
        Game.Touch(1, TouchPhase.Ended, 300, 1080);
        // After finger 1 lifts, a new finger elsewhere must not move the hero from where it
        // stopped.
        Game.Touch(2, TouchPhase.Began, 1700, 100);
        Game.Wait(1);
        Assert.InRange(Hero.transform.position.y, 3.9f, 4.1f);
    }

    [Fact]
    public void Shooting()
    {
        Level();
        Game.Click("Player.ShootPistol");
        Game.Wait(0.1f);
        // One shot leaves "9", so the pistol starts at 10 rounds.
        Assert.Equal("9", Game.Text("pistolText"));
        GameObject bullet = Clones("BulletPistol").Single();
        Assert.InRange(bullet.transform.position.x, -3.2f, -2.4f);
        Assert.Single(Clones("MuzzleFlash"));

        // Holding the SMG trigger for 0.45 s fires five bullets and leaves 25, so it starts at 30.
        Game.Click("Player.ShootSMGStart");
        Game.Wait(0.45f);
        Game.Click("Player.ShootSMGStop");
        Game.Wait(0.5f);
        Assert.Equal("25", Game.Text("smgText"));
        Assert.Equal(5, Clones("BulletSMG").Length);

        Game.Click("Player.ShootShotgun");
        // Read with no wait: the shotgun count drops inside the click itself, from 6 to 5.
        Assert.Equal("5", Game.Text("shotgunText"));
        Assert.Single(Clones("ShotgunBlast"));
        Game.Wait(1);
        // A walker placed in the blast's path 1 s later keeps the same health as Drops, so the
        // blast has stopped hurting by then.
        EnemyController late = Spawn(Walker, -2.5f, 1).GetComponent<EnemyController>();
        Game.Wait(0.1f);
        Assert.Equal(Drops.health, late.health);

        // With the pistol empty, a click logs the no-ammo sound and makes no bullet, so the count
        // stays at one.
        Hero.pistolAmmo = 0;
        Game.Click("Player.ShootPistol");
        Assert.True(Logged("Sound: noAmmo"));
        Assert.Single(Clones("BulletPistol"));
    }

    [Fact]
    public void EnemyHitsByBodyPart()
    {
        Level();
        // Height picks the body part hit by the hero's shot: y 0.6 is the head, 1.98 the legs and
        // 1 the body.
        GameObject head = Spawn(Walker, -2, 0.6f);
        Game.Click("Player.ShootPistol");
        Game.Wait(0.3f);
        Assert.True(Animator(head).GetBool("deadHead"));
        Assert.Equal("10", Game.Text("scoreText"));
        Assert.Equal(1, GameController.totalKills);
        Assert.Equal(1, Player.headshotsInARow);
        Assert.False(head.GetComponent<CapsuleCollider2D>().enabled);

        GameObject legs = Spawn(Walker, -2, 1.98f);
        Game.Click("Player.ShootPistol");
        Game.Wait(0.3f);
        // A leg hit leaves the walker alive and breaks the headshot streak.
        Assert.Equal(20, legs.GetComponent<EnemyController>().health);
        Assert.Equal(0, Player.headshotsInARow);
        // One blood splat per hit so far: the head hit and the leg hit.
        Assert.Equal(2, Clones("bloodSplat").Length);

        GameObject body = Spawn(Walker, -3, 1);
        Game.Click("Player.ShootPistol");
        Game.Wait(0.15f);
        Assert.Equal(15, body.GetComponent<EnemyController>().health);
        Game.Click("Player.ShootPistol");
        Game.Wait(0.15f);
        Assert.True(Animator(body).GetBool("deadBody"));
        Assert.Equal(2, GameController.totalKills);
        // The second kill lands about 0.9 s after the first, inside the combo window that
        // RuleTests.Combo pins. It counts 2 × 10, so the score goes from 10 to 30.
        Assert.Equal("30", Game.Text("scoreText"));
    }

    [Fact]
    public void Fire()
    {
        Level();
        GameObject walker = Spawn(Walker, 6, 1);
        // A burning enemy placed half a unit from the walker sets it alight within 1 s.
        GameObject burning = Spawn(Burning, 6, 1.5f);
        Game.Wait(1);
        EnemyController caught = walker.GetComponent<EnemyController>();
        Assert.True(caught.flaming);
        Assert.Equal("EnemyFlaming", walker.tag);
        Assert.InRange(caught.health, 19, 21);
        Assert.InRange(burning.GetComponent<EnemyController>().health, 49, 51);
        // Fire kills the walker by 3.5 s. Such a death logs an analytics event but adds no score
        // and no kill.
        Game.Wait(2.5f);
        Assert.True(Animator(walker).GetBool("deadBody"));
        Assert.True(Logged("Analytics event: In Game / Action / Enemy Died From Fire Damage / 0"));
        Assert.Equal("0", Game.Text("scoreText"));
        Assert.Equal(0, GameController.totalKills);
    }

    [Fact]
    public void CopsShoot()
    {
        Level();
        // enemiesSpecial[0] is the one whose powerup is PolicePowerup, by the order RuleTests
        // checks. Two of them shoot from y 1 and y 4.
        Spawn(Controller.enemiesSpecial[0], 4, 1);
        Spawn(Controller.enemiesSpecial[0], 4, 4);
        EnemyController inTheWay = Spawn(Walker, 0, 4).GetComponent<EnemyController>();
        Game.Wait(2.5f);
        Assert.Equal(80, Hero.health);
        Assert.True(Logged("Analytics event: In Game / Action / Hit With Enemy Bullet / 0"));
        // The walker at (0, 4) stands in the second shooter's line and takes a bullet meant for
        // the hero.
        Assert.Equal(15, inTheWay.health);
        // After 2.5 s no enemy bullet is left in the scene.
        Assert.Empty(Clones("EnemyBullet"));
    }

    [Fact]
    public void ShootingProps()
    {
        Level();
        GameObject barrel = Spawn(Controller.objects[0], -2.5f, 1);
        // A special enemy placed 0.7 units from the barrel is caught by its explosion and set on
        // fire.
        EnemyController swat = Spawn(Controller.enemiesSpecial[3], -1.8f, 1.5f).GetComponent<EnemyController>();
        Game.Click("Player.ShootPistol");
        Game.Wait(0.3f);
        Assert.Equal("destroyedBarrel", barrel.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(1, barrel.transform.childCount);
        Assert.Equal("Explosion(Clone)", barrel.transform.GetChild(0).gameObject.name);
        // The destroyed barrel turns off its collider, which is why the second shot below makes no
        // new hit effect.
        Assert.False(barrel.GetComponent<CapsuleCollider2D>().enabled);
        Assert.True(swat.flaming);
        Assert.Single(Clones("ObjectHit"));

        // A second shot must not explode the barrel again: it still has one child, and the
        // analytics line is logged exactly once.
        Game.Click("Player.ShootPistol");
        Game.Wait(0.3f);
        Assert.Equal(1, barrel.transform.childCount);
        Assert.Single(Game.Log, "Analytics event: In Game / Action / Barrel Exploded / 0");
        Assert.Single(Clones("ObjectHit"));

        GameObject crate = Spawn(Controller.objects[1], -3.5f, 1);
        Game.Click("Player.ShootPistol");
        Game.Wait(0.2f);
        Assert.Equal(2, Clones("ObjectHit").Length);
        Assert.True(Logged("Sound: objectHit"));
        // Unlike the barrel, a crate shows a hit and plays its sound but keeps its collider
        // enabled.
        Assert.True(crate.GetComponent<BoxCollider2D>().enabled);
    }

    [Fact]
    public void Melee()
    {
        Level();
        // A walker placed at -3.9 is close enough to start melee: within 0.2 s the prompt shows
        // and time slows.
        EnemyController enemy = Spawn(Walker, -3.9f, 1).GetComponent<EnemyController>();
        Game.Wait(0.2f);
        Assert.Equal("GET READY", Game.Text("MeleeText"));
        Assert.True(Time.timeScale < 1);
        (float dx, float dy) = Arrow();
        // Once Arrow() returns the arrow's direction, time runs at 0.1. A swipe along that
        // direction kills the enemy.
        Assert.Equal(0.1f, Time.timeScale, 3);
        Swipe(dx, dy);
        Assert.Equal("NICE", Game.Text("MeleeText"));
        Assert.True(Animator(enemy.gameObject).GetBool("deadBody"));
        Assert.Equal(1, GameController.totalMeleeKills);
        Assert.DoesNotContain(Engine.Roots, o => o.name.StartsWith("Arrow"));
        // One second after the kill, time is back to normal and the hero has taken no damage.
        Game.Wait(1);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(100, Hero.health);
    }

    [Fact]
    public void Pickups()
    {
        Level();
        Spawn(Drops.pistolAmmoRandom, -5, 1);
        Game.Wait(0.1f);
        // A random pistol pickup gives 1 to 5 rounds (see RuleTests.PickupsAndDrops). On top of 10
        // that gives 11 to 15.
        Assert.InRange(Hero.pistolAmmo, 11, 15);
        Assert.Empty(Clones("PistolAmmo"));
        Assert.True(Logged("Analytics event: In Game / Action / Picked up Pistol Ammo / 0"));

        // Each special enemy's powerup is dropped on the hero, so all four powers are active at
        // once.
        foreach (GameObject special in Controller.enemiesSpecial)
            Spawn(special.GetComponent<EnemyController>().powerup, -5, 1);
        Game.Wait(0.1f);
        Assert.True(Hero.policePower && Hero.policePowerIcon.activeSelf);
        Assert.Equal("x10", Game.Text("policePowerText"));
        // The runner power raises speed from the normal 3 (see RuleTests) to 4.5. Its timer reads
        // 29.9 s just 0.1 s after pickup.
        Assert.Equal(4.5f, TouchControl.speed);
        Assert.StartsWith("29.9", Game.Text("runnerPowerText"));
        Assert.True(Hero.firemanPowerHealthBar.activeSelf && Hero.swatPowerHealthBar.activeSelf);
    }

    [Fact]
    public void PlayerDamageAndDeath()
    {
        Level();
        Transform bullet = Controller.enemiesSpecial[0].GetComponent<EnemyController>().enemyBullet;
        // An enemy bullet spawned at the hero's place hits at once and takes 30 health.
        Spawn(bullet, -5, 1.75f);
        Game.Wait(0.05f);
        Assert.Equal(70, Hero.health);
        // 0.28 is 70 % of 0.4, so the bar scales with health. Its red channel reads 0.3 at this
        // health.
        Assert.Equal(0.28f, Hero.healthBar.transform.localScale.x, 3);
        Assert.Equal(0.3f, Hero.healthBar.GetComponent<SpriteRenderer>().color.r, 3);
        // Three more hits bring health to zero. The hero dies with the head animation and the bar
        // at zero width.
        for (int hit = 0; hit < 3; hit++)
        {
            Spawn(bullet, -5, 1.75f);
            Game.Wait(0.05f);
        }
        Assert.True(Player.playerDead);
        Assert.True(Animator(Hero.gameObject).GetBool("deadHead"));
        Assert.Equal(1, Player.playerDeathCount);
        Assert.Equal(0, Hero.healthBar.transform.localScale.x);
        // The game-over panel must still be hidden at 2.9 s and showing by 3.1 s. By then the dead
        // hero has moved past x = -8.
        Game.Wait(2.9f);
        Assert.False(Controller.gameOverPanel.activeSelf);
        Assert.True(Hero.transform.position.x < -8);
        Game.Wait(0.2f);
        Assert.True(Controller.gameOverPanel.activeSelf);

        Game.Click("GameController.Restart");
        Game.Wait(0.1f);
        Hero.health = 10;
        Spawn(Burning, -5, 1).GetComponent<EnemyController>().speed = 0;
        // Restart keeps the death count. A second death makes it 2, and a restart without dying
        // leaves it at 2.
        WaitUntil(() => Player.playerDead);
        Assert.Equal(2, Player.playerDeathCount);
        Game.Click("GameController.Restart");
        Game.Wait(0.1f);
        Assert.Equal(2, Player.playerDeathCount);
    }

    [Fact]
    public void ComboAndScore()
    {
        Level();
        Spawn(Walker, -2, 0.6f);
        Spawn(Walker, -1, 0.6f);
        Game.Click("Player.ShootPistol");
        // The two walkers are killed one after the other. The first kill gives 10 and the second,
        // in the same combo, gives 20.
        Game.Wait(0.15f);
        Assert.Equal("10", Game.Text("scoreText"));
        Game.Click("Player.ShootPistol");
        Game.Wait(0.25f);
        Assert.Equal("30", Game.Text("scoreText"));
        Assert.Equal("2x\nCOMBO", Game.Text("comboText"));
        // Five seconds with no kill ends the combo and the text goes back to 0.
        Game.Wait(5);
        Assert.Equal("0x\nCOMBO", Game.Text("comboText"));
    }

    [Fact]
    public void Pause()
    {
        Level();
        GameObject walker = Spawn(Walker, 6, 1);
        // Escape opens the pause panel and stops time, and a paused walker must not move at all.
        Game.Key(KeyCode.Escape);
        Game.Wait(0.5f);
        Assert.True(Controller.pausePanel.activeSelf);
        Assert.Equal(0, Time.timeScale);
        float x = walker.transform.position.x;
        Game.Wait(0.5f);
        Assert.Equal(x, walker.transform.position.x);
        Game.Click("GameController.Resume");
        Assert.False(Controller.pausePanel.activeSelf);
        Assert.Equal(1, Time.timeScale);

        // Moving the walker beside the hero starts melee slow motion. The loop waits until time
        // has dropped below 0.5.
        walker.transform.position = new Vector3(-3.9f, 1, 1);
        WaitUntil(() => Time.timeScale < 0.5f);
        float slowed = Time.timeScale;
        Press(KeyCode.Menu);
        Assert.Equal(0, Time.timeScale);
        Game.Click("GameController.Resume");
        // Resume must bring back the slowed scale, not 1, also after the menu key is pressed
        // twice.
        Assert.Equal(slowed, Time.timeScale);
        Press(KeyCode.Menu);
        Press(KeyCode.Menu);
        Game.Click("GameController.Resume");
        Assert.Equal(slowed, Time.timeScale);

        (float dx, float dy) = Arrow();
        Assert.Equal(0.1f, Time.timeScale, 3);
        Swipe(dx, dy);
        Game.Wait(0.1f);
        Press(KeyCode.Menu);
        Game.Wait(0.5f);
        Assert.Equal(0, Time.timeScale);
        Game.Click("GameController.Resume");
        // Pausing while time ramps back up after a melee kill keeps the ramp. Resume lands between
        // 0.1 and 0.99, and 1 s later time is normal.
        Assert.InRange(Time.timeScale, 0.1f, 0.99f);
        Game.Wait(1);
        Assert.Equal(1, Time.timeScale);
        // Escape while paused quits the game.
        Press(KeyCode.Menu);
        Press(KeyCode.Escape);
        Assert.True(Game.Quit);
    }

    [Fact]
    public void GameOver()
    {
        Level();
        Game.Wait(2);
        // DiedFromEdge kills the hero directly, and the game-over panel is up 0.6 s later.
        Game.Click("Player.DiedFromEdge");
        Game.Wait(0.6f);
        Assert.True(Controller.gameOverPanel.activeSelf);
        // Time survived prints as mm:ss, so 2 s shows 00:02.
        Assert.Equal("SCORE: 0\nTOTAL KILLS: 0\nMELEE KILLS: 0\nMAX COMBO: 0\nTIME SURVIVED: 00:02", Game.Text("statText"));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("Score Submitted to Leaderboard.", Game.Text("gpsStatusText"));
        Game.Click("GameController.ShowLeaderboard");
        // The leaderboard screen logs five entries whose IDs share this prefix.
        Assert.Equal(5, Game.Log.Count(l => l.StartsWith("  YOUR_LEADERBOARD_ID_HIGHEST_")));

        // NextPanel swaps the stats panel for the buttons. The settings button opens the
        // games-services panel and closes it again.
        Game.Click("GameController.NextPanel");
        Assert.False(Controller.gameOverStatPanel.activeSelf);
        Assert.True(Controller.gameOverButtonPanel.activeSelf);
        Game.Click("GameController.GPSSettingsButton");
        Assert.True(Controller.gpsPanel.activeSelf);
        Game.Click("GameController.GPSSettingsButton");
        Assert.False(Controller.gpsPanel.activeSelf);

        // Restart resets the time scale and the dead flag. MainMenu loads the menu scene.
        Game.Click("GameController.Restart");
        Game.Wait(0.1f);
        Assert.Equal(1, Time.timeScale);
        Assert.False(Player.playerDead);
        Assert.False(Controller.gameOverPanel.activeSelf);
        Game.Click("GameController.MainMenu");
        Game.Wait(0.1f);
        Assert.NotNull(Get<Menu>());
    }

    [Fact]
    public void MuteInLevel()
    {
        Level();
        Game.Click("GameController.MuteAudio");
        AssertMuted(Controller.muteBtn, Controller.unMuteBtn);
        Game.Click("GameController.Restart");
        Game.Wait(0.1f);
        AssertMuted(Controller.muteBtn, Controller.unMuteBtn);
        Assert.DoesNotContain(Game.Log, line => line.StartsWith("Exception:"));
        // The in-game screen is logged once per level load, so twice after one restart.
        Assert.Equal(2, Game.Log.Count(line => line == "Analytics screen: In Game"));
        Game.Click("GameController.MainMenu");
        Game.Wait(0.1f);
        AssertMuted(Get<Menu>().muteBtn, Get<Menu>().unMuteBtn);
    }

    [Fact]
    public void Achievements()
    {
        Level();
        Spawn(Controller.enemiesSpecial[0].GetComponent<EnemyController>().powerup, -5, 1);
        Spawn(Controller.enemiesSpecial[2].GetComponent<EnemyController>().powerup, -5, 1);
        // Police and runner powerups, then 180 s of play, must give these achievement steps.
        Game.Wait(180);
        Game.Click("GameController.ShowAchievements");
        Assert.True(Logged("  YOUR_ACHIEVEMENT_ID_STAMPEDE_I: 1"));
        Assert.True(Logged("  ACHIEVEMENT_ID_POLICE_POWERUP: 1"));
        Assert.True(Logged("  ACHIEVEMENT_ID_TWO_POWERUPS: 100"));
        Assert.True(Logged("  ACHIEVEMENT_ID_IDLE_TIMER: 100"));
        Assert.True(Logged("Analytics event: In Game / Action / Picked up Runner Power Up / 0"));
        Assert.True(Logged("Analytics event: In Game / Clicked Button / Show Achievements / 0"));
    }

    [Fact]
    public void Ads()
    {
        Level();
        Game.Click("GameController.MainMenu");
        Game.Wait(0.1f);
        Game.Click("Menu.StartGame");
        Game.Wait(0.1f);
        Assert.Single(Engine.Roots, o => o.name == "RevMobController");
        // The count is preset to 1 and the death raises it to 2. At 2 deaths
        // RuleTests.AdsByDeathCount expects a full-screen ad.
        Player.playerDeathCount = 1;
        Game.Click("Player.DiedFromEdge");
        Game.Wait(0.6f);
        Assert.True(Logged("Ad: full-screen"));
    }

    [Fact]
    public void Effects()
    {
        Level();
        // Each HUD sits one unit in from its edge of a view of orthographic size 5.
        Assert.Equal(-Camera.main.aspect * 5 + 1, GameObject.Find("LeftHUD").transform.position.x, 3);
        Assert.Equal(Camera.main.aspect * 5 - 1, GameObject.Find("RightHUD").transform.position.x, 3);
        Game.Click("Player.ShootPistol");
        Game.Wait(0.1f);
        // The muzzle flash fades: 0.1 s after a shot its alpha is about half.
        Assert.InRange(Clones("MuzzleFlash")[0].GetComponent<SpriteRenderer>().color.a, 0.45f, 0.55f);
        GameObject glowing = Spawn(Controller.enemiesSpecial[0].GetComponent<EnemyController>().powerup, 6, 3);
        Game.Wait(0.5f);
        // A powerup on the ground pulses its scale, so two readings 0.3 s apart differ, both
        // within 0 to 0.5.
        float scale = glowing.transform.localScale.x;
        Game.Wait(0.3f);
        Assert.NotEqual(scale, glowing.transform.localScale.x);
        Assert.InRange(glowing.transform.localScale.x, 0, 0.5f);
    }

    [Fact]
    public void SoundControllerKeepsItsOwnMute()
    {
        Launch();
        // SoundController reads its mute flag from PlayerPrefs key "0", apart from the "mutekey"
        // the menu uses in MenuTests.Mute.
        PlayerPrefs.SetInt("0", 1);
        Game.Start("Menu");
        Game.Wait(0.05f);
        Assert.True(SoundController.muted);
        Assert.Equal(0, AudioListener.volume);
        Game.Click("Menu.StartGame");
        Game.Wait(0.1f);
        Assert.NotNull(GameObject.Find("SoundController"));
        // Its own button toggles the listener volume and writes the flag back under "0".
        Game.Click("SoundController.MuteAudio");
        Assert.False(SoundController.muted);
        Assert.Equal(1, AudioListener.volume);
        Assert.Equal(0, PlayerPrefs.GetInt("0"));
        Game.Click("SoundController.MuteAudio");
        Game.Click("GameController.MainMenu");
        Game.Wait(0.1f);
        // Back on the menu there is still just one SoundController. It kept the muted state from
        // the second toggle.
        Assert.Single(Engine.Roots, o => o.name == "SoundController");
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal(1, PlayerPrefs.GetInt("0"));
    }
}
