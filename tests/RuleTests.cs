/*
 * Pins the numeric rules of the level by driving the game and reading texts, fields and log lines.
 * These rules cover the melee swipe tolerance, the combo multiplier, and how waves grow in size
 * and speed. They also cover immunity from powerups, pickup amounts, drop rates, the ad schedule
 * by death count, and the game-over screen when signed out.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules and branches the level rests on.</summary>
public class RuleTests : Play
{
    [Fact]
    public void SwipeReading()
    {
        Level();
        Spawn(Walker, -3.9f, 1);
        (float dx, float dy) = Arrow();
        // Each part of the swipe has 0.8 of the other added. An arrow of (1, 0) becomes (1, 0.8),
        // about 39° off, and still counts as a hit.
        Swipe(dx + dy * 0.8f, dy + dx * 0.8f);
        Assert.Equal("NICE", Game.Text("MeleeText"));
        Assert.Equal(100, Hero.health);
        Game.Wait(1.5f);

        Spawn(Walker, -3.9f, 1);
        (dx, dy) = Arrow();
        // A swipe against the arrow fails: the hero takes 50, the device vibrates, and the hero's
        // collider stays off for up to 2 s.
        Swipe(-dx, -dy);
        Assert.Equal("OUCH!", Game.Text("MeleeText"));
        Assert.Equal(50, Hero.health);
        Assert.True(Logged("Vibrate"));
        Assert.False(Hero.playerColliderActive);
        Game.Wait(2);
        Assert.True(Hero.playerColliderActive);

        Spawn(Walker, -3.9f, 1);
        // With no swipe, nothing happens for 0.8 s. By 1 s the enemy strikes for another 50 and
        // kills the hero. Only the first melee kill counts.
        Arrow();
        Assert.Equal(0.1f, Time.timeScale, 3);
        Game.Wait(0.8f);
        Assert.Equal(50, Hero.health);
        Game.Wait(0.2f);
        Assert.Equal("OUCH!", Game.Text("MeleeText"));
        Assert.True(Player.playerDead);
        Assert.True(Animator(Hero.gameObject).GetBool("deadBody"));
        Assert.Equal(1, GameController.totalMeleeKills);
    }

    [Fact]
    public void Combo()
    {
        Level();
        // Each AddScore multiplies by the running combo: 10×1 + 10×2 + 10×3 = 60.
        for (int kill = 0; kill < 3; kill++) Controller.AddScore(10);
        Assert.Equal("60", Game.Text("scoreText"));
        Game.Wait(4.9f);
        // At 4.9 s the window is still open, so the fourth kill adds 40 and the score is 100.
        Controller.AddScore(10);
        Assert.Equal("100", Game.Text("scoreText"));
        Assert.Equal("4x\nCOMBO", Game.Text("comboText"));
        // After 5.1 s the combo is back to zero, so the next two kills add 10 + 20 to make 130.
        Game.Wait(5.1f);
        Assert.Equal("0x\nCOMBO", Game.Text("comboText"));
        Controller.AddScore(10);
        Controller.AddScore(10);
        Assert.Equal("130", Game.Text("scoreText"));

        // Damage to the hero also resets the combo, so the next kill adds only 10. The maximum of
        // 4 is still reported on the game-over screen.
        Hero.DamagePlayer(10, "Body");
        Game.Wait(Game.FrameSeconds);
        Assert.Equal("0x\nCOMBO", Game.Text("comboText"));
        Controller.AddScore(10);
        Assert.Equal("140", Game.Text("scoreText"));
        Game.Click("Player.DiedFromEdge");
        Game.Wait(0.6f);
        Assert.Contains("MAX COMBO: 4", Game.Text("statText"));
    }

    [Fact]
    public void WaveDifficulty()
    {
        Level(quiet: false);
        GameController controller = Controller;
        // With both waits at zero, waves come back to back, so 96 waves fit in the test. The
        // controller keeps lowering the waits after each wave, to -1.8 and -2.8.
        controller.enemySpawnWait = controller.enemyWaveWait = 0;
        Game.Wait(1.5f);
        var waves = new List<int> { 0 };
        var seen = new HashSet<GameObject>();
        int specials = 0;
        while (waves.Count < 96)
        {
            Game.Wait(Game.FrameSeconds);
            // seen.Add is true only the first time an enemy is seen, so each frame collects just
            // the newly spawned ones.
            GameObject[] spawned = Engine.Roots.Where(o => o.GetComponent<EnemyController>() is EnemyController e && !e.isObject && seen.Add(o)).ToArray();
            // A frame with nothing new closes a non-empty wave and opens the next count. Empty
            // frames before the first enemy keep adding zero to wave 0.
            if (spawned.Length == 0 && waves[^1] > 0) waves.Add(0);
            waves[^1] += spawned.Length;
            specials += spawned.Count(o => Controller.enemiesSpecial.Any(s => o.name == s.name + "(Clone)"));
            // Spawned enemies are destroyed at once so the scene does not fill up while counting.
            foreach (GameObject enemy in spawned) Object.Destroy(enemy);
        }
        Assert.Equal(14, controller.maxEnemyCount);
        Assert.Equal(-1.8f, controller.enemySpawnWait, 3);
        Assert.Equal(-2.8f, controller.enemyWaveWait, 3);
        // The first four waves hold 1 to 3 enemies; waves 92 to 95 hold 9 to 22. Special enemies
        // make up 1 % to 10 % of all enemies.
        Assert.All(waves.Take(4), count => Assert.InRange(count, 1, 3));
        Assert.All(waves.Skip(91).Take(4), count => Assert.InRange(count, 9, 22));
        Assert.InRange(specials, 0.01 * waves.Sum(), 0.1 * waves.Sum());
    }

    [Fact]
    public void DamageRules()
    {
        Level();
        // With the police power, one pistol shot kills a walker through the body, where two are
        // needed without it. It uses one of ten charges.
        Spawn(Controller.enemiesSpecial[0].GetComponent<EnemyController>().powerup, -5, 1);
        GameObject walker = Spawn(Walker, -3, 1);
        Game.Wait(0.05f);
        Game.Click("Player.ShootPistol");
        Game.Wait(0.15f);
        Assert.True(Animator(walker).GetBool("deadBody"));
        Assert.Equal("x9", Game.Text("policePowerText"));

        Transform bullet = Controller.enemiesSpecial[0].GetComponent<EnemyController>().enemyBullet;
        // The swat power absorbs six enemy bullets. The seventh costs 10 health and hides the swat
        // bar.
        Spawn(Controller.enemiesSpecial[3].GetComponent<EnemyController>().powerup, -5, 1);
        for (int hit = 0; hit < 7; hit++)
        {
            Spawn(bullet, -5, 1.75f);
            Game.Wait(0.05f);
            Assert.Equal(hit < 6 ? 100 : 90, Hero.health);
        }
        Assert.False(Hero.swatPowerHealthBar.activeSelf);

        Spawn(Controller.enemiesSpecial[1].GetComponent<EnemyController>().powerup, -5, 1);
        Game.Wait(0.05f);
        // The fireman power holds off fire for about 3 s. After that the hero burns from 90 to
        // between 40 and 60 in 1 s, and dies of fire within another second.
        Spawn(Burning, -5, 1).GetComponent<EnemyController>().speed = 0;
        Game.Wait(3);
        Assert.Equal(90, Hero.health);
        Assert.True(Hero.firemanPowerHealthBar.activeSelf);
        Game.Wait(1);
        Assert.False(Hero.firemanPowerHealthBar.activeSelf);
        Assert.InRange(Hero.health, 40, 60);
        Game.Wait(1);
        Assert.True(Player.playerDead);
        Assert.True(Animator(Hero.gameObject).GetBool("deadFlameDmg"));
        Assert.True(Logged("Analytics event: In Game / Action / Died - Fire / 0"));
    }

    [Fact]
    public void PickupsAndDrops()
    {
        Level();
        var pickups = new[] { (Drops.pistolAmmoRandom, 1, 5), (Drops.smgAmmoRandom, 5, 10), (Drops.shotgunAmmoRandom, 2, 5) };
        foreach ((Transform pickup, int least, int most) in pickups)
        {
            var amounts = new HashSet<int>();
            // Forty pickups of each kind must between them give every amount from least to most
            // and nothing outside that range, measured as the change in total ammo.
            for (int picked = 0; picked < 40; picked++)
            {
                int before = Hero.pistolAmmo + Hero.smgAmmo + Hero.shotgunAmmo;
                Spawn(pickup, -5, 1);
                Game.Wait(Game.FrameSeconds * 2);
                amounts.Add(Hero.pistolAmmo + Hero.smgAmmo + Hero.shotgunAmmo - before);
            }
            Assert.Equal(Enumerable.Range(least, most - least + 1), amounts.OrderBy(a => a));
        }
        Game.Click("GameController.ShowAchievements");
        // At least 40×1 + 40×5 + 40×2 = 320 rounds are gathered, which completes the ammo
        // achievement.
        Assert.True(Logged("  ACHIEVEMENT_ID_200_AMMO: 100"));

        // Ninety walkers spread over six heights from -1.5 to 3.5, plus one of each special, are
        // all killed at once with 100 damage to the body.
        var enemies = Enumerable.Range(0, 90).Select(i => Spawn(Walker, 8, -1.5f + i % 6)).Concat(Controller.enemiesSpecial.Select(s => Spawn(s, 8, 3))).ToList();
        Game.Wait(Game.FrameSeconds);
        foreach (GameObject enemy in enemies) enemy.GetComponent<EnemyController>().EnemyPartHit(100, "Body", "Bullet");
        // A drop shows up as the seventh child, so only walkers with more than six children
        // dropped something. Between 20 and 40 of the 90 must drop.
        Dictionary<string, int> drops = enemies.Take(90).Where(e => e.transform.childCount > 6)
            .GroupBy(e => e.transform.GetChild(6).gameObject.name).ToDictionary(g => g.Key, g => g.Count());
        Assert.InRange(drops.Values.Sum(), 20, 40);
        Assert.True(drops["PistolAmmo(Clone)"] > drops["SMGAmmo(Clone)"] && drops["ShotgunAmmo(Clone)"] > 0);
        // Each special always drops its own powerup, in the order of enemiesSpecial.
        Assert.Equal(new[] { "PolicePowerup(Clone)", "FiremanPowerup(Clone)", "RunnerPowerup(Clone)", "SwatPowerup(Clone)" },
            enemies.Skip(90).Select(e => e.transform.GetChild(6).gameObject.name));

        Transform runner = Controller.enemiesSpecial[2].GetComponent<EnemyController>().powerup;
        Spawn(runner, -5, 1);
        Game.Wait(10);
        // A second runner pickup adds to the time left instead of restarting it: 20 s left + 30 =
        // 50. Thirty seconds later about 20 s remain, and 21 s after that the power ends.
        Spawn(runner, -5, 1);
        Game.Wait(30);
        Assert.Equal(4.5f, TouchControl.speed);
        Assert.InRange(float.Parse(Game.Text("runnerPowerText").TrimEnd('s'), System.Globalization.CultureInfo.InvariantCulture), 19, 21);
        Game.Wait(21);
        Assert.Equal(3, TouchControl.speed);
        Assert.Equal("", Game.Text("runnerPowerText"));
    }

    [Fact]
    public void AdsByDeathCount()
    {
        Level();
        var shown = new Dictionary<int, string>();
        foreach (int deaths in new[] { 1, 2, 4, 5, 6, 10, 15, 20, 21 })
        {
            Player.playerDeathCount = deaths;
            int before = Game.Log.Count;
            // Clicking the ad handler with a preset death count shows the schedule. There is none
            // at 1 death, a video at every multiple of 5, and a full-screen ad at 2, 4, 6 and 21.
            Game.Click("RevMobController.ShowFullScreenAd");
            shown[deaths] = string.Join(",", Game.Log.Skip(before).Where(l => l.StartsWith("Ad: ")));
        }
        Assert.Equal("", shown[1]);
        Assert.All(new[] { 2, 4, 6, 21 }, deaths => Assert.Equal("Ad: full-screen", shown[deaths]));
        Assert.All(new[] { 5, 10, 15, 20 }, deaths => Assert.Equal("Ad: video", shown[deaths]));
    }

    [Fact]
    public void GameOverRules()
    {
        // With player: null the hero is not signed in, so every games-services action on the
        // game-over screen asks to log in.
        Level(player: null);
        Game.Wait(65);
        Game.Click("Player.DiedFromEdge");
        Game.Wait(0.6f);
        // 65 s of play prints as 01:05.
        Assert.EndsWith("TIME SURVIVED: 01:05", Game.Text("statText"));
        Assert.Equal("Login to submit score to leaderboard.", Game.Text("gpsStatusText"));
        Assert.Equal("LOG IN", Game.Text("gpsLoginRetryButtonText"));
        Assert.Equal("LOG IN", Game.Text("gpsLoginRetryButtonTextDupe"));
        Assert.False(Controller.gpsButton.interactable);
        Game.Click("GameController.ShowLeaderboard");
        Assert.Equal("Login to view leaderboard and submit scores.", Game.Text("gpsStatusText"));
        Game.Click("GameController.ShowAchievements");
        Assert.Equal("Login to view achievements.", Game.Text("gpsStatusText"));
        // A retry first shows "Logging in". With no player it reports failure one frame later.
        Game.Click("GameController.GPSLoginRetryButton");
        Assert.Equal("Logging in", Game.Text("gpsStatusText"));
        Game.Wait(Game.FrameSeconds);
        Assert.Equal("Login or score submission failed. Check your connection.", Game.Text("gpsStatusText"));

        // Escape on the game-over screen quits.
        Press(KeyCode.Escape);
        Assert.True(Game.Quit);

        Level(quiet: false);
        Game.Wait(3);
        Game.Click("Player.DiedFromEdge");
        Game.Wait(0.6f);
        int enemies = Engine.Roots.Count(o => o.GetComponent<EnemyController>() != null);
        // Time is set back to 1 after game over, and no more enemies may spawn in the next 10 s.
        Time.timeScale = 1;
        Game.Wait(10);
        Assert.Equal(enemies, Engine.Roots.Count(o => o.GetComponent<EnemyController>() != null));
    }
}
