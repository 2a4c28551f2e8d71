/*
 * Runs the player character: it keeps health, ammo for three guns and four pickup power-ups, turns
 * enemy contact, fire, bullets and pickups into damage or gains, and shows them on bars and text.
 * Unity calls Start, Update and the collision and trigger callbacks, while outside code calls the
 * Shoot methods, DamagePlayer, DiedFromEdge and the collider re-enable methods. Every death path
 * goes through the DiedShared coroutine, which sets the static playerDead, waits, shows an ad
 * through RevMobController and then calls GameController.PlayerDeath. Static counters feed Google
 * Play achievements and are shared with other classes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;

public class Player : MonoBehaviour
{
    private GameController gameController;

    [HideInInspector]
    public bool playerColliderActive;

    /// <summary>
    /// Set together on contact with an Enemy-tagged object, just before
    /// GameController.StartSwipeProcess is called.
    /// </summary>
    [HideInInspector]
    public GameObject playerCollidedWithObject;
    [HideInInspector]
    public EnemyController playerCollidedWithObjectController;


    private Animator animator;
    /// <summary>
    /// Swapped into the Animator by the matching shoot method, so the animation set follows the
    /// last gun fired.
    /// </summary>
    public RuntimeAnimatorController pistolAnimator;
    public RuntimeAnimatorController shotgunAnimator;
    public RuntimeAnimatorController smgAnimator;

    public GameObject healthBar;
    private SpriteRenderer healthSprite;
    /// <summary>
    /// Starts at 100 in Start; the bar width and color both treat 100 as full.
    /// </summary>
    public int health;

    /// <summary>
    /// Static and not reset in Start, so it counts deaths across runs; RevMobController reads it to
    /// pace ads.
    /// </summary>
    public static int playerDeathCount;

    /// <summary>
    /// Written by DamagePlayer and read by DiedFromTrigger to choose the death animation.
    /// </summary>
    private string lastBodyPartHit;


    public Transform bulletPistol;
    public Transform bulletSMG;
    public Transform shotgunBlast;
    public Transform muzzleFlash;

    public Text pistolText;
    public Text smgText;
    public Text shotgunText;


    public int pistolAmmo;
    public int smgAmmo;
    public int shotgunAmmo;

    /// <summary>
    /// Seconds between SMG shots; 0.1 gives ten shots a second while the trigger is held.
    /// </summary>
    private float fireRateSMG;
    private bool firingSMG;

    private int tempAmmoAmount;
    /// <summary>
    /// Shots in the current SMG burst; ShootSMGStart sets it back to zero.
    /// </summary>
    private int smgShotCounter;


    //Powerups Stuff

    public bool policePower;
    private bool runnerPower;
    private bool firemanPower;
    private bool swatPower;

    /// <summary>
    /// Shots left on the police power; each pickup adds 10 and each shot from any gun takes one.
    /// </summary>
    private int policePowerUses;
    /// <summary>
    /// Seconds left on the runner power; each pickup adds 30 and CheckRunnerPowerup counts it down.
    /// </summary>
    private float runnerPowerTime;
    /// <summary>
    /// Shield points that take fire damage while firemanPower is on; any overshoot below zero is
    /// taken from health.
    /// </summary>
    private int firemanPowerHealth;
    /// <summary>
    /// Shield points that take DamagePlayer damage while swatPower is on; any overshoot below zero
    /// is taken from health.
    /// </summary>
    private int swatPowerHealth;

    public GameObject policePowerIcon;
    public Text policePowerText;
    public GameObject runnerPowerIcon;
    public Text runnerPowerText;

    /// <summary>
    /// Shield total at the last pickup, used as the 100% mark of the fireman bar, so each pickup
    /// shows a full bar.
    /// </summary>
    private int firemanPowerStartingHealth;
    public GameObject firemanPowerHealthBar;
    public GameObject firemanPowerHealthIcon;

    private int swatPowerStartingHealth;
    public GameObject swatPowerHealthBar;
    public GameObject swatPowerHealthIcon;


    /// <summary>
    /// Shortens the wait in DiedShared from 3 seconds to 0.5.
    /// </summary>
    private bool diedFromEdge;


    //Sounds Stuff

    public AudioClip[] pistolSounds;
    /// <summary>
    /// Each sound array is indexed with Random.Range(0, Length), so it must hold at least one clip
    /// or the lookup throws.
    /// </summary>
    public AudioClip[] smgSounds;
    public AudioClip[] shotgunSounds;
    public AudioClip[] noAmmoSounds;
    public AudioClip flamedSound;
    public AudioClip[] hitSounds;


    //Google Analytics

    private GoogleAnalyticsV4 googleAnalytics;

    //Revmob Analytics

    private RevMobController revMobController;


    //GooglePlayAchievements

    public static float attackTimerCount;
    /// <summary>
    /// These static counters are shared with other classes; damage resets undamagedKillCount, and
    /// every shot resets attackTimerCount, singleExplosionKills and singleShotgunKills.
    /// </summary>
    public static int undamagedKillCount;
    public static int perGameKillCount;
    public static int headshotsInARow;
    public static int singleExplosionKills;
    public static int singleShotgunKills;


    // Use this for initialization
    void Start()
    {
        playerColliderActive = true;
        // playerDead is static and keeps its value from an earlier run, so it is cleared here.
        playerDead = false;

        gameController = FindObjectOfType(typeof(GameController)) as GameController;

        healthSprite = healthBar.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer;
        healthSprite.color = Color.green;

        animator = GetComponent<Animator>();

        health = 100;
        pistolAmmo = 10;
        smgAmmo = 30;
        shotgunAmmo = 6;

        // Concatenating with an empty string turns the count into the label text.
        pistolText.text = "" + pistolAmmo;
        smgText.text = "" + smgAmmo;
        shotgunText.text = "" + shotgunAmmo;


        fireRateSMG = 0.1f;
        firingSMG = false;


        policePower = false;
        runnerPower = false;
        firemanPower = false;
        swatPower = false;

        policePowerUses = 0;
        firemanPowerHealth = 0;

        policePowerText.text = "";
        runnerPowerText.text = "";


        diedFromEdge = false;

        //Google Analytics

        googleAnalytics = GameObject.Find("GAv4").GetComponent(typeof(GoogleAnalyticsV4)) as GoogleAnalyticsV4;


        //Revmob Analytics

        revMobController = GameObject.Find("RevMobController").GetComponent(typeof(RevMobController)) as RevMobController;


        //GooglePlayAchievements

        attackTimerCount = 0;
        undamagedKillCount = 0;
        perGameKillCount = 0;
        headshotsInARow = 0;
        singleExplosionKills = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // While dead the body keeps sliding at 1.51 units per second, scaled by deltaTime so the
        // speed does not depend on frame rate.
        if (playerDead)
        {
            transform.Translate(-transform.right * Time.deltaTime * 1.51f);
        }
        else
        {
            // Counts seconds since the last shot. Past 180 seconds the idle achievement is
            // reported on every frame until a shot resets the timer.
            attackTimerCount += Time.deltaTime;

            if (attackTimerCount >= 180)
            {
                Social.ReportProgress("ACHIEVEMENT_ID_IDLE_TIMER", 100f, success =>
                {
                });
            }
        }

    }

    /// <summary>
    /// Static, so other classes can read it; the initializer runs only once per type load, which is
    /// why Start resets it for each run.
    /// </summary>
    public static bool playerDead = false;

    void OnCollisionEnter2D(Collision2D coll)
    {
        // Contacts are ignored while a swipe is under way or after death.
        if (playerColliderActive && !playerDead)
        {
            if (coll.gameObject.tag == "Enemy")
            {
                // The flag is cleared first, so further enemy contacts and shooting stop until the
                // swipe ends and a re-enable method sets it back.
                playerColliderActive = false;
                playerCollidedWithObject = coll.gameObject;
                playerCollidedWithObjectController = playerCollidedWithObject.GetComponent<EnemyController>();

                gameController.StartSwipeProcess();
            }
            else if (coll.gameObject.tag == "EnemyFlaming")
            {
                // The first touch of a burning enemy costs 10 points, taken from the fireman
                // shield if it is active and from health otherwise; OnCollisionStay2D then takes 1
                // point per call while contact lasts.
                if (firemanPower)
                {
                    firemanPowerHealth -= 10;
                    CheckFiremanPowerup();
                    UpdateFiremanHealthBar();
                }
                else
                {
                    health -= 10;
                    // DiedShared sets playerDead before its first yield, so the outer guard blocks
                    // any further damage once this call returns.
                    if (health <= 0) DiedFromFire();

                    UpdateHealthBar();
                }

                googleAnalytics.LogEvent("In Game", "Action", "Hit Flaming Enemy", 0);

                // Any fire hit breaks the no-damage kill streak.
                undamagedKillCount = 0;
            }
        }
    }

    void OnCollisionStay2D(Collision2D coll)
    {
        if (playerColliderActive && !playerDead)
        {
            if (coll.gameObject.tag == "EnemyFlaming")
            {
                if (firemanPower)
                {
                    firemanPowerHealth -= 1;
                    CheckFiremanPowerup();
                    UpdateFiremanHealthBar();
                }
                else
                {
                    health -= 1;
                    if (health <= 0) DiedFromFire();

                    UpdateHealthBar();
                }

                GameController.comboActive = false;

                undamagedKillCount = 0;
            }
        }
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (!playerDead)
        {
            if (coll.gameObject.tag == "PistolAmmo")
            {
                Destroy(coll.gameObject);

                // Integer Random.Range excludes its upper bound, so this adds 1 to 5 rounds.
                tempAmmoAmount = Random.Range(0, 5) + 1;
                pistolAmmo += tempAmmoAmount;
                pistolText.text = "" + pistolAmmo;


                googleAnalytics.LogEvent("In Game", "Action", "Picked up Pistol Ammo", 0);

                // Each pickup adds one step to an incremental achievement.
                PlayGamesPlatform.Instance.IncrementAchievement("ACHIEVEMENT_ID_PISTOL_AMMO", 1, success =>
                {
                });

                CheckTotalAmmo();
            }
            else if (coll.gameObject.tag == "SMGAmmo")
            {
                Destroy(coll.gameObject);

                // Range(0, 6) gives 0 to 5, so this adds 5 to 10 rounds.
                tempAmmoAmount = Random.Range(0, 6) + 5;
                smgAmmo += tempAmmoAmount;
                smgText.text = "" + smgAmmo;


                googleAnalytics.LogEvent("In Game", "Action", "Picked up SMG Ammo", 0);

                PlayGamesPlatform.Instance.IncrementAchievement("ACHIEVEMENT_ID_SMG_AMMO", 1, success =>
                {
                });

                CheckTotalAmmo();
            }
            else if (coll.gameObject.tag == "ShotgunAmmo")
            {
                Destroy(coll.gameObject);

                // Adds 2 to 5 shells.
                tempAmmoAmount = Random.Range(0, 4) + 2;
                shotgunAmmo += tempAmmoAmount;
                shotgunText.text = "" + shotgunAmmo;


                googleAnalytics.LogEvent("In Game", "Action", "Picked up Shotgun Ammo", 0);

                PlayGamesPlatform.Instance.IncrementAchievement("ACHIEVEMENT_ID_SHOTGUN_AMMO", 1, success =>
                {
                });

                CheckTotalAmmo();
            }
            else if (coll.gameObject.tag == "PolicePowerup")
            {
                Destroy(coll.gameObject);

                policePower = true;
                // Uses stack: picking up with 3 left gives x13.
                policePowerUses += 10;
                policePowerIcon.SetActive(true);
                policePowerText.text = "x" + policePowerUses;

                CheckActivePowerUps();


                googleAnalytics.LogEvent("In Game", "Action", "Picked up Police Power Up", 0);

                PlayGamesPlatform.Instance.IncrementAchievement("ACHIEVEMENT_ID_POLICE_POWERUP", 1, success =>
                {
                });
            }
            else if (coll.gameObject.tag == "RunnerPowerup")
            {
                Destroy(coll.gameObject);

                runnerPower = true;
                // Time stacks; the running countdown is stopped before a new one starts, so only one
                // takes off deltaTime.
                runnerPowerTime += 30f;
                runnerPowerIcon.SetActive(true);

                // Both calls use the string name because StopCoroutine by name only stops
                // coroutines that were started by name.
                StopCoroutine("CheckRunnerPowerup");
                StartCoroutine("CheckRunnerPowerup");

                CheckActivePowerUps();


                googleAnalytics.LogEvent("In Game", "Action", "Picked up Runner Power Up", 0);

                PlayGamesPlatform.Instance.IncrementAchievement("ACHIEVEMENT_ID_RUNNER_POWERUP", 1, success =>
                {
                });
            }
            else if (coll.gameObject.tag == "FiremanPowerup")
            {
                Destroy(coll.gameObject);

                firemanPower = true;
                // The shield stacks and the new total becomes the bar's full mark: with 50 left, a
                // pickup gives 250 and a full bar.
                firemanPowerHealth += 200;
                firemanPowerStartingHealth = firemanPowerHealth;
                firemanPowerHealthIcon.SetActive(true);
                firemanPowerHealthBar.SetActive(true);

                UpdateFiremanHealthBar();

                CheckActivePowerUps();


                googleAnalytics.LogEvent("In Game", "Action", "Picked up Fireman Power Up", 0);

                PlayGamesPlatform.Instance.IncrementAchievement("ACHIEVEMENT_ID_FIREMAN_POWERUP", 1, success =>
                {
                });
            }
            else if (coll.gameObject.tag == "SwatPowerup")
            {
                Destroy(coll.gameObject);

                swatPower = true;
                // Stacks and resets the bar's full mark in the same way as the fireman shield.
                swatPowerHealth += 200;
                swatPowerStartingHealth = swatPowerHealth;
                swatPowerHealthIcon.SetActive(true);
                swatPowerHealthBar.SetActive(true);

                UpdateSwatHealthBar();

                CheckActivePowerUps();


                googleAnalytics.LogEvent("In Game", "Action", "Picked up SWAT Power Up", 0);

                PlayGamesPlatform.Instance.IncrementAchievement("ACHIEVEMENT_ID_SWAT_POWERUP", 1, success =>
                {
                });
            }
        }
    }

    /// <summary>
    /// PlayerTriggers calls this when a body-part hit box is struck. With swat power active, all
    /// damage goes to the swat shield, and CheckSwatPowerup moves any overshoot to health;
    /// otherwise the damage hits health and either starts the death or vibrates. The hit sound,
    /// combo loss and undamaged-kill reset happen in both cases.
    /// </summary>
    public void DamagePlayer(int damageValue, string bodyPart)
    {
        // Stored before damage is applied, so DiedFromTrigger, whether reached here or through
        // CheckSwatPowerup, can pick the matching death animation.
        lastBodyPartHit = bodyPart;


        if (swatPower)
        {
            swatPowerHealth -= damageValue;
            CheckSwatPowerup();
            UpdateSwatHealthBar();
        }
        else
        {
            health -= damageValue;
            UpdateHealthBar();

            // The playerDead check keeps a second lethal hit from starting the death sequence
            // again.
            if (health <= 0 && !playerDead)
            {
                DiedFromTrigger();
            }
            else
            {
                Handheld.Vibrate();
            }
        }


        AudioSource.PlayClipAtPoint(hitSounds[Random.Range(0, hitSounds.Length)], transform.position);

        GameController.comboActive = false;
        undamagedKillCount = 0;
    }

    /// <summary>
    /// Starts the shared death and chooses an animator flag from the last body part; Melee reuses
    /// the body animation, and any other string sets no death flag.
    /// </summary>
    private void DiedFromTrigger()
    {
        StartCoroutine("DiedShared");

        if (lastBodyPartHit == "Head")
        {
            animator.SetBool("deadHead", true);
        }
        else if (lastBodyPartHit == "Body")
        {
            animator.SetBool("deadBody", true);
        }
        else if (lastBodyPartHit == "Legs")
        {
            animator.SetBool("deadLeg", true);
        }
        else if (lastBodyPartHit == "Melee")
        {
            animator.SetBool("deadBody", true);
        }
        googleAnalytics.LogEvent("In Game", "Action", "Died - Bullet or Explosion Damage", 0);
    }

    private void DiedFromFire()
    {
        StartCoroutine("DiedShared");

        animator.SetBool("deadFlameDmg", true);
        googleAnalytics.LogEvent("In Game", "Action", "Died - Fire", 0);

        AudioSource.PlayClipAtPoint(flamedSound, transform.position);
    }

    /// <summary>
    /// Public entry for falling off an edge; the flag is set first so DiedShared waits only 0.5
    /// seconds, and no death animation is set here.
    /// </summary>
    public void DiedFromEdge()
    {
        diedFromEdge = true;
        StartCoroutine("DiedShared");
    }


    /// <summary>
    /// The death and 100-kill achievements are reported only on the first call, because playerDead
    /// is set right after that block. StartCoroutine runs this code up to the first yield, so
    /// playerDead is already true when the caller returns. playerDeathCount is raised before the ad
    /// call, so RevMobController sees a count that includes this death.
    /// </summary>
    private IEnumerator DiedShared()
    {
        if (!playerDead)
        {
            Handheld.Vibrate();

            PlayGamesPlatform.Instance.IncrementAchievement("ACHIEVEMENT_ID_DEATH", 1, success =>
            {
            });

            if (perGameKillCount >= 100)
            {
                Social.ReportProgress("ACHIEVEMENT_ID_100_KILLS", 100f, success =>
                {
                });
            }
        }
        playerDead = true;
        playerDeathCount++;

        if (!diedFromEdge) yield return new WaitForSeconds(3f);
        else yield return new WaitForSeconds(0.5f);


        revMobController.ShowFullScreenAd();

        gameController.PlayerDeath();
    }

    public void UpdateHealthBar()
    {
        // The blend value 1 - health/100 fades green to red: 100 gives pure green and 25 gives
        // 0.75, mostly red. Color.Lerp clamps the value, so health below zero stays red.
        healthSprite.color = Color.Lerp(Color.green, Color.red, 1 - health * 0.01f);

        if (health > 0)
        {
            // Width is 0.4 at full health, for example 0.2 at 50, and drops to 0 once health is
            // gone.
            healthBar.transform.localScale = new Vector3((health / 100f) * 0.4f, 0.3f, 1);
        }
        else
        {
            healthBar.transform.localScale = new Vector3(0f, 0.3f, 1);
        }
    }

    public void ActivateColliderNow()
    {
        playerColliderActive = true;
    }
    /// <summary>
    /// Waits 0.8 seconds through ActuallyActivateCollider before re-enabling contact and shooting.
    /// </summary>
    public void ActivateColliderSoon()
    {
        StartCoroutine("ActuallyActivateCollider");
    }
    IEnumerator ActuallyActivateCollider()
    {
        yield return new WaitForSeconds(0.8f);

        playerColliderActive = true;
        StopCoroutine("ActuallyActivateCollider");
    }


    public void ShootPistol()
    {
        // Fires only with ammo, while alive and outside a swipe. An empty click plays only when
        // ammo is out; when fire is blocked for other reasons, nothing happens.
        if (pistolAmmo > 0 && !playerDead && playerColliderActive)
        {
            animator.runtimeAnimatorController = pistolAnimator;

            pistolAmmo -= 1;
            pistolText.text = "" + pistolAmmo;

            // The bullet spawns 0.2 right and 0.38 up from the player and is pushed along the
            // player's facing; the flash sits further out at 0.74.
            Transform firedBullet = Instantiate(bulletPistol, new Vector3(transform.position.x + 0.2f, transform.position.y + 0.38f, transform.position.z - 0.2f), transform.rotation);
            Rigidbody2D firedBulletRB = firedBullet.GetComponent(typeof(Rigidbody2D)) as Rigidbody2D;
            firedBulletRB.AddForce(transform.right * 1000);


            Instantiate(muzzleFlash, new Vector3(transform.position.x + 0.74f, transform.position.y + 0.38f, transform.position.z - 0.2f), transform.rotation);

            if (policePower)
            {
                CheckPolicePowerup();
            }


            AudioSource.PlayClipAtPoint(pistolSounds[Random.Range(0, pistolSounds.Length)], transform.position);

            googleAnalytics.LogEvent("In Game", "Action", "Shot Pistol", 0);

            // A shot resets the idle timer and the melee, explosion and shotgun streak counters
            // used for achievements.
            attackTimerCount = 0;
            GameController.meleeInARow = 0;

            singleExplosionKills = 0;
            singleShotgunKills = 0;
        }
        else if (pistolAmmo <= 0)
        {
            AudioSource.PlayClipAtPoint(noAmmoSounds[Random.Range(0, noAmmoSounds.Length)], transform.position);
        }
    }
    /// <summary>
    /// Begins a held burst: resets the burst counter and starts the firing loop by name, so
    /// ShootSMGStop can end it by name.
    /// </summary>
    public void ShootSMGStart()
    {
        firingSMG = true;

        smgShotCounter = 0;


        animator.runtimeAnimatorController = smgAnimator;

        StartCoroutine("ShootSMG");
    }
    public void ShootSMGStop()
    {
        firingSMG = false;
        StopCoroutine("ShootSMG");
    }
    /// <summary>
    /// Loops while ammo lasts, the trigger is held, no swipe is active and the player lives, firing
    /// one shot every fireRateSMG seconds. Each bullet is tilted at random by up to 15 degrees
    /// either way and pushed along its own right axis, so the tilt turns into spread. The empty
    /// click after the loop plays only when ammo has run out.
    /// </summary>
    private IEnumerator ShootSMG()
    {
        while (smgAmmo > 0 && firingSMG && playerColliderActive && !playerDead)
        {
            smgAmmo -= 1;
            smgText.text = "" + smgAmmo;


            Transform firedBullet = Instantiate(bulletSMG, new Vector3(transform.position.x + 0.2f, transform.position.y + 0.38f, transform.position.z - 0.2f), Quaternion.AngleAxis(Random.Range(-15f, 15f), Vector3.forward));
            Rigidbody2D firedBulletRB = firedBullet.GetComponent(typeof(Rigidbody2D)) as Rigidbody2D;
            firedBulletRB.AddForce(firedBullet.transform.right * 1000);


            Instantiate(muzzleFlash, new Vector3(transform.position.x + 0.6f, transform.position.y + 0.38f, transform.position.z - 0.2f), transform.rotation);


            if (policePower)
            {
                CheckPolicePowerup();
            }


            AudioSource.PlayClipAtPoint(smgSounds[Random.Range(0, smgSounds.Length)], transform.position);

            googleAnalytics.LogEvent("In Game", "Action", "Shot SMG", 0);


            smgShotCounter += 1;
            // 60 shots in one burst means six seconds of holding at 0.1 seconds per shot; past
            // that, the achievement is reported again on each further shot.
            if (smgShotCounter >= 60)
            {
                Social.ReportProgress("ACHIEVEMENT_ID_SMG_60_SHOTS", 100f, success =>
                {
                });
            }

            attackTimerCount = 0;
            GameController.meleeInARow = 0;

            singleExplosionKills = 0;
            singleShotgunKills = 0;

            yield return new WaitForSeconds(fireRateSMG);
        }

        if (smgAmmo <= 0)
        {
            AudioSource.PlayClipAtPoint(noAmmoSounds[Random.Range(0, noAmmoSounds.Length)], transform.position);
        }

        StopCoroutine("ShootSMG");
        yield return null;
    }
    public void ShootShotgun()
    {
        if (shotgunAmmo > 0 && !playerDead && playerColliderActive)
        {
            animator.runtimeAnimatorController = shotgunAnimator;

            shotgunAmmo -= 1;
            shotgunText.text = "" + shotgunAmmo;

            // Spawns one blast object instead of a bullet; the blast and its flash use a fixed
            // depth of -9.5 rather than the player's z.
            Instantiate(shotgunBlast, new Vector3(transform.position.x + 0.5f, transform.position.y + 0.4f, -9.5f), transform.rotation);


            Instantiate(muzzleFlash, new Vector3(transform.position.x + 1f, transform.position.y + 0.4f, -9.5f), transform.rotation);


            if (policePower)
            {
                CheckPolicePowerup();
            }


            AudioSource.PlayClipAtPoint(shotgunSounds[Random.Range(0, shotgunSounds.Length)], transform.position);

            googleAnalytics.LogEvent("In Game", "Action", "Shot Shotgun", 0);

            attackTimerCount = 0;
            GameController.meleeInARow = 0;

            singleExplosionKills = 0;
            singleShotgunKills = 0;
        }
        else if (shotgunAmmo <= 0)
        {
            AudioSource.PlayClipAtPoint(noAmmoSounds[Random.Range(0, noAmmoSounds.Length)], transform.position);
        }
    }

    /// <summary>
    /// Runs after each shot while policePower is on; at zero uses it turns off the power, its text
    /// and its icon.
    /// </summary>
    private void CheckPolicePowerup()
    {
        policePowerUses -= 1;
        policePowerText.text = "x" + policePowerUses;

        if (policePowerUses <= 0)
        {
            policePower = false;
            policePowerText.text = "";
            policePowerIcon.SetActive(false);

            googleAnalytics.LogEvent("In Game", "Action", "Used Up Police Power Up", 0);
        }
    }

    /// <summary>
    /// Runs once per frame, holding the touch speed at 4.5 and counting the timer down by
    /// deltaTime; the text shows one decimal, such as 12.3s. On expiry it restores speed 3 and
    /// hides the icon.
    /// </summary>
    private IEnumerator CheckRunnerPowerup()
    {
        while (runnerPower && runnerPowerTime > 0)
        {
            TouchControl.speed = 4.5f;
            runnerPowerTime -= Time.deltaTime;
            runnerPowerText.text = runnerPowerTime.ToString("F1") + "s";

            if (runnerPowerTime <= 0)
            {
                runnerPower = false;
                runnerPowerText.text = "";
                runnerPowerIcon.SetActive(false);
                runnerPowerTime = 0;
                TouchControl.speed = 3f;
            }

            yield return null;
        }
    }
    /// <summary>
    /// Once the shield is at or below zero, the negative remainder is added to health: a shield at
    /// 5 hit for 10 ends at -5, so health 100 drops to 95. The shield is then turned off and
    /// zeroed.
    /// </summary>
    private void CheckFiremanPowerup()
    {
        if (firemanPowerHealth <= 0)
        {
            health += firemanPowerHealth;

            if (health <= 0 && !playerDead)
            {
                DiedFromFire();
            }

            UpdateHealthBar();

            firemanPower = false;
            firemanPowerHealthIcon.SetActive(false);
            firemanPowerHealthBar.SetActive(false);
            firemanPowerHealth = 0;


            googleAnalytics.LogEvent("In Game", "Action", "Used Up Fireman Power Up", 0);
        }
    }
    /// <summary>
    /// Same carry-over as the fireman shield, for bullet and explosion damage; a death here goes
    /// through DiedFromTrigger with the body part that DamagePlayer just stored.
    /// </summary>
    private void CheckSwatPowerup()
    {
        if (swatPowerHealth <= 0)
        {
            health += swatPowerHealth;

            if (health <= 0 && !playerDead)
            {
                DiedFromTrigger();
            }

            UpdateHealthBar();

            swatPower = false;
            swatPowerHealthIcon.SetActive(false);
            swatPowerHealthBar.SetActive(false);
            swatPowerHealth = 0;


            googleAnalytics.LogEvent("In Game", "Action", "Used Up SWAT Power Up", 0);
        }
    }

    private void UpdateFiremanHealthBar()
    {
        if (firemanPowerHealth > 0)
        {
            // Width is remaining shield over starting shield times 0.17: 100 of 200 gives 0.085.
            firemanPowerHealthBar.transform.localScale = new Vector3(((firemanPowerHealth * 1f) / (firemanPowerStartingHealth * 1f)) * 0.17f, 0.3f, 1);
        }
        else
        {
            firemanPowerHealthBar.transform.localScale = new Vector3(0f, 0.3f, 1);
        }
    }
    private void UpdateSwatHealthBar()
    {
        if (swatPowerHealth > 0)
        {
            swatPowerHealthBar.transform.localScale = new Vector3(((swatPowerHealth * 1f) / (swatPowerStartingHealth * 1f)) * 0.17f, 0.3f, 1);
        }
        else
        {
            swatPowerHealthBar.transform.localScale = new Vector3(0f, 0.3f, 1);
        }
    }

    /// <summary>
    /// Checked after each ammo pickup; reports once the three counts together reach 200.
    /// </summary>
    private void CheckTotalAmmo()
    {
        if (pistolAmmo + smgAmmo + shotgunAmmo >= 200)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_200_AMMO", 100f, success =>
            {
            });
        }
    }

    /// <summary>
    /// Checked after each power-up pickup: the two-power achievement needs police and runner at
    /// once, and the three-power one needs runner, fireman and swat.
    /// </summary>
    private void CheckActivePowerUps()
    {
        if (policePower && runnerPower)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_TWO_POWERUPS", 100f, success =>
            {
            });
        }


        if (runnerPower && firemanPower && swatPower)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_THREE_POWERUPS", 100f, success =>
            {
            });
        }
    }
}
