/*
 * Builds the game's scenes in code: Register links each scene name to a builder. Each builder
 * creates GameObjects through Make, adds the game's components and fills the fields the scripts
 * read. Things the scripts spawn later, such as enemies, bullets, pickups, props and effects, are
 * assembled as ordinary objects and passed to Engine.Prefab, and the fields keep what it returns.
 * Make parents before it positions, so every x and y given below is relative to the parent.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part of Unity's scenes: every object and inspector value the scripts read, named after
/// the field that holds it. Art and sound are blank placeholders.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // Each string is the name a scene is started by; the scene named GameManager is built by
        // BuildTrainer.
        Engine.RegisterScene("Menu", BuildMenu);
        Engine.RegisterScene("Main", BuildMain);
        Engine.RegisterScene("GameManager", BuildTrainer);
    }

    static void BuildMenu()
    {
        MainCamera();
        Make("GAv4").AddComponent<GoogleAnalyticsV4>();
        Make("RevMobController").AddComponent<RevMobController>();
        Make("SoundController").AddComponent<SoundController>();

        // The menu UI hangs under this Canvas. An object under an inactive parent reads as
        // inactive in the hierarchy, which is how the panels below hide their contents.
        Transform canvas = Make("Canvas").transform;
        Menu menu = Make("Menu").AddComponent<Menu>();
        menu.loginText = Label("loginText", canvas);
        menu.leaderboardButton = Button("leaderboardButton", canvas);
        menu.achievementsButton = Button("achievementsButton", canvas);
        menu.loginLogoutButton = Label("loginLogoutButton", canvas);
        menu.muteBtn = Button("muteBtn", canvas).gameObject;
        // The unmute button starts inactive while the mute button is active, so only one of the
        // pair shows at first.
        menu.unMuteBtn = Button("unMuteBtn", canvas, false).gameObject;
        menu.gpsPanel = Make("gpsPanel", canvas, active: false);
        // Kept inside gpsPanel, so it stays hidden until that panel is activated.
        menu.loginLogoutButtonDupe = Label("loginLogoutButtonDupe", menu.gpsPanel.transform);
        menu.instructionsPanel = Make("instructionsPanel", canvas, active: false);
        Transform pages = menu.instructionsPanel.transform;
        // Page one starts active and pages two to five inactive, so the instructions open on the
        // first page once the panel is shown.
        menu.instructionsPanel1 = Label("instructionsPanel1", pages, true, "Instructions 1").gameObject;
        menu.instructionsPanel2 = Label("instructionsPanel2", pages, false, "Instructions 2").gameObject;
        menu.instructionsPanel3 = Label("instructionsPanel3", pages, false, "Instructions 3").gameObject;
        menu.instructionsPanel4 = Label("instructionsPanel4", pages, false, "Instructions 4").gameObject;
        menu.instructionsPanel5 = Label("instructionsPanel5", pages, false, "Instructions 5").gameObject;
        menu.nextInstructionsPanelBtn = Button("nextInstructionsPanelBtn", pages).gameObject;
        // The previous-page button starts hidden while the next-page button shows.
        menu.previousInstructionsPanelBtn = Button("previousInstructionsPanelBtn", pages, false).gameObject;
    }

    static void BuildTrainer()
    {
        GameManager trainer = Make("GameManager").AddComponent<GameManager>();
        trainer.text = Label("text", Make("Canvas").transform);
    }

    static void BuildMain()
    {
        GameObject camera = MainCamera();
        Make("GAv4").AddComponent<GoogleAnalyticsV4>();

        // The player stands at (-5, 1); with no parent, the local position Make sets is also its
        // world position.
        GameObject playerObject = Make("Player", x: -5, y: 1);
        playerObject.tag = "Player";
        playerObject.AddComponent<Animator>();
        // A solid 0.8 by 2 box around the player's origin, reaching from y -1 to 1 locally; the
        // three trigger zones below sit inside it.
        playerObject.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 2);
        Player player = playerObject.AddComponent<Player>();
        camera.AddComponent<TouchControl>().player = playerObject.transform;
        // As a child, the health bar stays 1.3 units above the player wherever the player moves.
        player.healthBar = Make("healthBar", playerObject.transform, 0, 1.3f);
        player.healthBar.AddComponent<SpriteRenderer>();
        // A bullet costs 30 on the head, 20 on the body and 10 on the legs; every zone takes 25
        // from an explosion.
        PlayerZone(playerObject, "Head", 30);
        PlayerZone(playerObject, "Body", 20);
        PlayerZone(playerObject, "Legs", 10);
        player.pistolAnimator = new RuntimeAnimatorController { name = "pistol" };
        player.smgAnimator = new RuntimeAnimatorController { name = "smg" };
        player.shotgunAnimator = new RuntimeAnimatorController { name = "shotgun" };
        player.bulletPistol = Bullet("BulletPistol", "Bullet");
        player.bulletSMG = Bullet("BulletSMG", "SMGBullet");
        // The blast is a root with two trigger children. ShotgunClose sits at x 0.5 with a
        // 1.2-wide box (x -0.1 to 1.1), and ShotgunFar at x 2 with a 2-wide box (x 1 to 3), so the
        // two overlap between x 1 and 1.1.
        GameObject blast = Make("ShotgunBlast");
        Trigger(Make("ShotgunClose", blast.transform, 0.5f), "ShotgunClose", 1.2f, 1.4f);
        Trigger(Make("ShotgunFar", blast.transform, 2), "ShotgunFar", 2, 2);
        blast.AddComponent<AnimationEnd>().seconds = 0.2f;
        player.shotgunBlast = Engine.Prefab(blast).transform;
        player.muzzleFlash = Fading("MuzzleFlash", 5).transform;
        player.pistolSounds = Clips("pistol");
        player.smgSounds = Clips("smg");
        player.shotgunSounds = Clips("shotgun");
        player.noAmmoSounds = Clips("noAmmo");
        // Clips always returns a one-clip array; [0] takes that clip for fields that hold a single
        // clip.
        player.flamedSound = Clips("flamed")[0];
        player.hitSounds = Clips("playerHit");

        // With the camera at y 0 and orthographic size 5, the view spans y -5 to 5, so anchors at
        // y 4.5 sit half a unit below the top edge.
        Transform left = HudAnchor("LeftHUD", true);
        player.pistolText = Label("pistolText", left);
        player.smgText = Label("smgText", left);
        player.shotgunText = Label("shotgunText", left);
        Transform right = HudAnchor("RightHUD", false);
        player.policePowerIcon = Make("policePowerIcon", right, active: false);
        player.policePowerText = Label("policePowerText", right);
        player.runnerPowerIcon = Make("runnerPowerIcon", right, active: false);
        player.runnerPowerText = Label("runnerPowerText", right);
        player.firemanPowerHealthIcon = Make("firemanPowerHealthIcon", right, active: false);
        player.firemanPowerHealthBar = Make("firemanPowerHealthBar", right, active: false);
        player.swatPowerHealthIcon = Make("swatPowerHealthIcon", right, active: false);
        player.swatPowerHealthBar = Make("swatPowerHealthBar", right, active: false);

        GameController controller = Make("GameController").AddComponent<GameController>();
        controller.maxEnemyCount = 3;
        controller.enemyStartWait = 5;
        controller.enemySpawnWait = 1.5f;
        controller.enemyWaveWait = 4;
        controller.objectStartWait = 4;
        controller.objectMinWait = 3;
        controller.objectMaxWait = 6;
        // Arguments are name, tag, speed, health, points, kind. Standard enemies give 10 points,
        // and the burning walker, tagged EnemyFlaming, has 60 health against the others' 30 and
        // draws its flame sprites.
        controller.enemiesStandard = new[]
        {
            Enemy("Walker", "Enemy", 2, 30, 10, e => { }),
            Enemy("Zigzagger", "Enemy", 2, 30, 10, e => e.zigzag = true),
            Enemy("BurningWalker", "EnemyFlaming", 2, 60, 10, e => e.flaming = true),
        };
        // Special enemies give 20 points and each carries a power-up prefab; only the cop also
        // gets an enemy bullet prefab.
        controller.enemiesSpecial = new[]
        {
            Enemy("Cop", "Enemy", 1.5f, 40, 20, e => { e.isCop = true; e.powerup = Pickup("PolicePowerup", true); e.enemyBullet = Bullet("EnemyBullet", "EnemyBullet"); }),
            Enemy("Fireman", "Enemy", 1.5f, 50, 20, e => { e.isFireman = true; e.powerup = Pickup("FiremanPowerup", true); }),
            Enemy("Runner", "Enemy", 3, 20, 20, e => { e.isRunner = true; e.powerup = Pickup("RunnerPowerup", true); }),
            Enemy("Swat", "Enemy", 1.5f, 80, 20, e => { e.isSwat = true; e.powerup = Pickup("SwatPowerup", true); }),
        };
        Transform pistolAmmo = Pickup("PistolAmmo", false), smgAmmo = Pickup("SMGAmmo", false), shotgunAmmo = Pickup("ShotgunAmmo", false);
        // Runs after both arrays are filled. It gives the EnemyController of every enemy prefab
        // the same three ammo pickup prefabs.
        foreach (GameObject enemy in controller.enemiesStandard.Concat(controller.enemiesSpecial))
        {
            EnemyController drops = enemy.GetComponent<EnemyController>();
            drops.pistolAmmoRandom = pistolAmmo;
            drops.smgAmmoRandom = smgAmmo;
            drops.shotgunAmmoRandom = shotgunAmmo;
        }
        controller.objects = new[] { Prop("Barrel", true), Prop("Crate", false) };
        controller.arrowRight = Engine.Prefab(Sprite("ArrowRight")).transform;
        controller.arrowLeft = Engine.Prefab(Sprite("ArrowLeft")).transform;
        controller.arrowUp = Engine.Prefab(Sprite("ArrowUp")).transform;
        controller.arrowDown = Engine.Prefab(Sprite("ArrowDown")).transform;
        controller.meleeFailSounds = Clips("meleeFail");

        Transform canvas = Make("Canvas").transform;
        controller.scoreText = Label("scoreText", canvas);
        controller.comboText = Label("comboText", canvas);
        controller.MeleeText = Label("MeleeText", canvas);
        // The in-game panel starts active; the pause, game-over and GPS panels start hidden.
        controller.inGamePanel = Make("inGamePanel", canvas);
        controller.muteBtn = Button("muteBtn", controller.inGamePanel.transform).gameObject;
        controller.unMuteBtn = Button("unMuteBtn", controller.inGamePanel.transform, false).gameObject;
        controller.pausePanel = Make("pausePanel", canvas, active: false);
        Button("resumeBtn", controller.pausePanel.transform);
        controller.gameOverPanel = Make("gameOverPanel", canvas, active: false);
        // The stat panel is active itself but hidden while gameOverPanel is. The button panel is
        // also inactive on its own, so it stays hidden even after gameOverPanel is shown.
        controller.gameOverStatPanel = Make("gameOverStatPanel", controller.gameOverPanel.transform);
        controller.statText = Label("statText", controller.gameOverStatPanel.transform);
        controller.gameOverButtonPanel = Make("gameOverButtonPanel", controller.gameOverPanel.transform, active: false);
        controller.gpsButton = Button("gpsButton", controller.gameOverButtonPanel.transform);
        controller.gpsPanel = Make("gpsPanel", canvas, active: false);
        controller.gpsStatusText = Label("gpsStatusText", controller.gpsPanel.transform);
        controller.gpsLoginRetryButtonText = Label("gpsLoginRetryButtonText", controller.gpsPanel.transform);
        controller.gpsLoginRetryButtonTextDupe = Label("gpsLoginRetryButtonTextDupe", controller.gpsPanel.transform);
    }

    /// <summary>
    /// The camera sits at z -10, behind the z = 0 plane that holds everything else, and with
    /// orthographic size 5 it shows 10 units of height.
    /// </summary>
    static GameObject MainCamera()
    {
        GameObject camera = Make("Main Camera");
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>().orthographicSize = 5;
        return camera;
    }

    /// <summary>A HUD anchor pinned one unit inside the view's left or right edge.</summary>
    static Transform HudAnchor(string name, bool screenLeft)
    {
        // screenRight is always the opposite of screenLeft, and the offset's sign (+1 on the left,
        // -1 on the right) moves the anchor inward from that edge.
        ScreenSidePositioner side = Make(name, y: 4.5f).AddComponent<ScreenSidePositioner>();
        side.screenLeft = screenLeft;
        side.screenRight = !screenLeft;
        side.xOffset = screenLeft ? 1 : -1;
        return side.transform;
    }

    static void PlayerZone(GameObject player, string part, int bulletDamage)
    {
        PlayerTriggers zone = Zone(player, part).AddComponent<PlayerTriggers>();
        zone.bodyPart = part;
        zone.bulletHitDamage = bulletDamage;
        zone.ExplosionHitDamage = 25;
    }

    /// <summary>Head (a circle), Body and Legs (boxes): trigger zones stacked on a 2-unit-tall body.</summary>
    static GameObject Zone(GameObject owner, string part)
    {
        // Offsets from the owner's origin: the head at 0.75 with radius 0.25 spans 0.5 to 1.0, the
        // body at 0.1 spans -0.25 to 0.45, and the legs at -0.6 span -0.95 to -0.25. Any part name
        // other than Head or Body gets the legs' offset and a box.
        GameObject zone = Make(part, owner.transform, 0, part == "Head" ? 0.75f : part == "Body" ? 0.1f : -0.6f);
        if (part == "Head")
        {
            CircleCollider2D head = zone.AddComponent<CircleCollider2D>();
            head.radius = 0.25f;
            head.isTrigger = true;
        }
        else
        {
            BoxCollider2D box = zone.AddComponent<BoxCollider2D>();
            box.size = new Vector2(0.6f, 0.7f);
            box.isTrigger = true;
        }
        return zone;
    }

    static GameObject Enemy(string name, string tag, float speed, int health, int points, Action<EnemyController> kind)
    {
        GameObject enemy = Make(name);
        enemy.tag = tag;
        enemy.AddComponent<Animator>();
        enemy.AddComponent<CapsuleCollider2D>().size = new Vector2(0.8f, 2);
        EnemyController controller = enemy.AddComponent<EnemyController>();
        controller.speed = speed;
        controller.health = health;
        controller.killPoints = points;
        controller.healthBar = Sprite("healthBar", enemy.transform, 1.2f);
        foreach (string flames in new[] { "FlamesAbove", "FlamesBelow" })
        {
            GameObject flame = Sprite(flames, enemy.transform, flames == "FlamesAbove" ? 0.5f : -0.5f);
            flame.AddComponent<Animator>();
            // Every enemy has both flame sprites, but only those tagged EnemyFlaming start with
            // them drawn.
            flame.GetComponent<SpriteRenderer>().enabled = tag == "EnemyFlaming";
        }
        // One blood-splat prefab per enemy, shared by its three hit zones.
        GameObject blood = Fading("bloodSplat", 1);
        // Damage per part (bullet, close shotgun, far shotgun): head 30, 40, 15; body 15, 25, 7,
        // since 15/2 is integer division; legs 10, 20, 5. Enemy bullets deal the same as the
        // player's bullets, and explosions deal 20 everywhere.
        foreach ((string part, int bullet) in new[] { ("Head", 30), ("Body", 15), ("Legs", 10) })
        {
            EnemyTriggers zone = Zone(enemy, part).AddComponent<EnemyTriggers>();
            zone.bodyPart = part;
            zone.bulletHitDamage = bullet;
            zone.enemyBulletHitDamage = bullet;
            zone.shotgunCloseHitDamage = bullet + 10;
            zone.shotgunFarHitDamage = bullet / 2;
            zone.explosionHitDamage = 20;
            zone.bloodSplat = blood.transform;
        }
        controller.copSound = Clips("cop")[0];
        controller.firemanSound = Clips("fireman")[0];
        controller.runnerSound = Clips("runner")[0];
        controller.swatSound = Clips("swat")[0];
        controller.hitSounds = Clips("enemyHit");
        controller.moanSounds = Clips("moan");
        controller.meleedSounds = Clips("meleed");
        controller.pistolSounds = Clips("enemyPistol");
        // kind runs after the shared setup, so it can set or override any field, and before
        // Engine.Prefab, so its changes are in what the scene keeps.
        kind(controller);
        return Engine.Prefab(enemy);
    }

    static GameObject Prop(string name, bool explosive)
    {
        GameObject prop = Sprite(name);
        EnemyController controller = prop.AddComponent<EnemyController>();
        controller.isObject = true;
        controller.isExplosive = explosive;
        controller.speed = 1.51f;
        controller.health = 100;
        controller.objectHit = Fading("ObjectHit", 2).transform;
        controller.objectHitSounds = Clips("objectHit");
        // Both colliders keep the default 1 by 1 size and are triggers, unlike the enemies' solid
        // capsules.
        Collider2D body = explosive ? prop.AddComponent<CapsuleCollider2D>() : prop.AddComponent<BoxCollider2D>();
        body.isTrigger = true;
        // Only the explosive barrel gets a destroyed sprite, an explosion sound and an explosion
        // prefab whose 2.4 by 2.4 trigger is tagged Explosion.
        if (explosive)
        {
            controller.destroyedSprite = new Sprite { name = "destroyedBarrel" };
            controller.explosionSound = Clips("explosion")[0];
            GameObject explosion = Sprite("Explosion");
            Trigger(explosion, "Explosion", 2.4f, 2.4f);
            explosion.AddComponent<AnimationEnd>().seconds = 0.5f;
            controller.explosion = Engine.Prefab(explosion).transform;
        }
        return Engine.Prefab(prop);
    }

    static Transform Bullet(string name, string tag)
    {
        GameObject bullet = Sprite(name);
        // The body starts with zero velocity, so the bullet moves only once something sets it.
        bullet.AddComponent<Rigidbody2D>();
        Trigger(bullet, tag, 0.2f, 0.1f);
        return Engine.Prefab(bullet).transform;
    }

    /// <summary>A pickup; power-ups glow.</summary>
    static Transform Pickup(string tag, bool glows)
    {
        // The object's name doubles as its tag, for example PistolAmmo or PolicePowerup.
        GameObject pickup = Sprite(tag);
        Trigger(pickup, tag, 0.6f, 0.6f);
        if (glows)
        {
            GlowEffect glow = pickup.AddComponent<GlowEffect>();
            glow.multiplier = 0.5f;
            glow.timePingPong = 1;
        }
        return Engine.Prefab(pickup).transform;
    }

    static void Trigger(GameObject owner, string tag, float width, float height)
    {
        owner.tag = tag;
        BoxCollider2D box = owner.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = true;
    }

    static GameObject Fading(string name, float speed)
    {
        GameObject effect = Sprite(name);
        // The speed passed in becomes fadeMultiplier: 5 for the muzzle flash, 2 for object hits
        // and 1 for blood.
        effect.AddComponent<FadeOut>().fadeMultiplier = speed;
        return Engine.Prefab(effect);
    }

    static GameObject Sprite(string name, Transform parent = null, float y = 0)
    {
        GameObject sprite = Make(name, parent, 0, y);
        sprite.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name };
        return sprite;
    }

    static AudioClip[] Clips(string name) => new[] { new AudioClip { name = name } };

    static Text Label(string name, Transform parent, bool active = true, string text = "")
    {
        Text label = Make(name, parent, active: active).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Button Button(string name, Transform parent, bool active = true) => Make(name, parent, active: active).AddComponent<Button>();

    /// <summary>
    /// Make parents first and positions second. SetParent keeps the world position, so the local
    /// offset has to be set afterwards. For example, a health bar made under the player at (-5, 1)
    /// first gets local (5, -1), then (0, 1.3), ending at world (-5, 2.3).
    /// </summary>
    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, bool active = true)
    {
        var made = new GameObject(name);
        if (parent != null) made.transform.SetParent(parent);
        made.transform.localPosition = new Vector3(x, y, 0);
        made.SetActive(active);
        return made;
    }
}
