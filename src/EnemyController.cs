/*
 * Drives one enemy or destructible object. Each frame it moves the object left, with an optional
 * vertical zigzag. It also tracks health and plays out the death, fire and explosion outcomes.
 * Start caches the named child parts and rolls a pickup drop, so it must run before EnemyPartHit,
 * Meleed, CatchFire or UpdateHealthBar use those fields. Damage comes from outside through
 * EnemyPartHit and Meleed, from OnFire ticks, or from trigger hits on objects. Living enemies end
 * in Died or DiedFromFire, and explosive objects end in Explode, which Update calls. Kills also
 * update static counters on Player and GameController and report achievement progress and
 * analytics events.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;

public class EnemyController : MonoBehaviour
{
    private GameController gameController;
    private Player player;

    public float speed;
    public int health;
    /// <summary>
    /// Health captured in Start before any damage; UpdateHealthBar divides by it, so the bar always
    /// shows a fraction of the spawn value.
    /// </summary>
    private int startingHealth;
    public int killPoints;
    public GameObject healthBar;
    private SpriteRenderer healthSprite;
    /// <summary>
    /// Guards the death branches so Died, DiedFromFire and Explode each run at most once per
    /// instance.
    /// </summary>
    private bool dead;
    private Animator animator;
    private CircleCollider2D headCollider;
    private BoxCollider2D bodyCollider;
    private BoxCollider2D legCollider;
    private CapsuleCollider2D mainCollider;
    /// <summary>
    /// Applied in EnemyPartHit only while player.policePower is set; with the default 2, a
    /// 10-damage hit removes 20 health.
    /// </summary>
    public int damageMultiplier = 2;
    public bool flaming;
    private Animator flamesAboveAnimator;
    private Animator flamesBelowAnimator;
    private SpriteRenderer flamesAboveRenderer;
    private SpriteRenderer flamesBelowRenderer;
    public bool zigzag;
    /// <summary>
    /// These four fields bound the zigzag band worked out in Start and read by Update.
    /// </summary>
    private Vector3 spawnPos;
    private float maxY;
    private float minY;
    private float randomDistance;
    /// <summary>
    /// Current zigzag direction; Update flips it when the object reaches maxY or minY.
    /// </summary>
    private bool up;
    public Transform pistolAmmoRandom;
    public Transform smgAmmoRandom;
    public Transform shotgunAmmoRandom;
    public bool isCop;
    public bool isFireman;
    public bool isRunner;
    public bool isSwat;
    public Transform powerup;
    public Transform enemyBullet;
    /// <summary>
    /// Prefab rolled in Start and spawned by Died or DiedFromFire only when hasDrop is true.
    /// </summary>
    private Transform selectedDrop;
    private bool hasDrop;
    public bool isObject;
    public bool isExplosive;
    public Transform explosion;
    public Sprite destroyedSprite;
    private SpriteRenderer spriteRenderer;
    public Transform objectHit;
    public AudioClip copSound;
    public AudioClip firemanSound;
    public AudioClip runnerSound;
    public AudioClip swatSound;
    public AudioClip[] hitSounds;
    public AudioClip[] moanSounds;
    public AudioClip[] meleedSounds;
    public AudioClip[] pistolSounds;
    public AudioClip explosionSound;
    public AudioClip[] objectHitSounds;

    private GoogleAnalyticsV4 googleAnalytics;
	/// <summary>
	/// Set by any gun hit in EnemyPartHit; a later melee kill then reports one extra achievement
	/// increment.
	/// </summary>
	private bool weakenedByGun;
	
	// Use this for initialization
	void Start ()
    {
        // Objects skip all enemy setup, and only explosive ones cache the renderer and collider
        // that Explode needs; the enemy-only fields stay unset for objects.
        if (!isObject)
        {
            gameController = FindObjectOfType(typeof(GameController)) as GameController;
            player = FindObjectOfType(typeof(Player)) as Player;
            startingHealth = health;
            healthSprite = healthBar.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer;
            healthSprite.color = Color.green;
            dead = false;
            animator = GetComponent<Animator>();
            // Each enemy prefab needs children with exactly these names, because the Find results
            // are dereferenced directly.
            flamesAboveAnimator = gameObject.transform.Find("FlamesAbove").gameObject.GetComponent<Animator>();
            flamesBelowAnimator = gameObject.transform.Find("FlamesBelow").gameObject.GetComponent<Animator>();
            flamesAboveRenderer = gameObject.transform.Find("FlamesAbove").gameObject.GetComponent<SpriteRenderer>();
            flamesBelowRenderer = gameObject.transform.Find("FlamesBelow").gameObject.GetComponent<SpriteRenderer>();

            headCollider = gameObject.transform.Find("Head").gameObject.GetComponent<CircleCollider2D>();
            bodyCollider = gameObject.transform.Find("Body").gameObject.GetComponent<BoxCollider2D>();
            legCollider = gameObject.transform.Find("Legs").gameObject.GetComponent<BoxCollider2D>();
            mainCollider = gameObject.GetComponent<CapsuleCollider2D>();

            spawnPos = transform.position;
            // Example: with spawn y 3.0 and distance 1.5, maxY is 4.5 clamped to 4 and minY is
            // 1.5; with spawn y -1 and distance 1, minY is -2 clamped to -1.6.
            randomDistance = Random.Range(0.5f, 2f);
            maxY = spawnPos.y + randomDistance;

            if (maxY > 4)
            {
                maxY = 4;
            }

            minY = spawnPos.y - randomDistance;

            if (minY < -1.6f)
            {
                minY = -1.6f;
            }

            // The integer Range excludes its maximum, so this gives 0 or 1 and half of the enemies
            // start moving up; the rest keep the default false.
            if (Random.Range(0, 2) == 0)
            {
                up = true;
            }

            hasDrop = false;
            
            // Plain enemies get a drop one time in three, since Range(0, 3) yields 0, 1 or 2.
            if (!isCop && !isFireman && !isRunner && !isSwat)
            {
                int chance = Random.Range(0, 3);

                if (chance == 0)
                {
                    hasDrop = true;
                    // Values run from 0 to 100 (101 values): 0–49 gives pistol ammo (50 values),
                    // 50–85 gives SMG ammo (36) and 86–100 gives shotgun ammo (15).
                    int random = Random.Range(0, 101);

                    if (random < 50)
                    {
                        selectedDrop = pistolAmmoRandom;
                    }
                    else if (random >= 50 && random <= 85)
                    {
                        selectedDrop = smgAmmoRandom;
                    }
                    else
                    {
                        selectedDrop = shotgunAmmoRandom;
                    }
                }
            }
            else
            {
                // Special enemy types always drop the powerup, and only cops start the Shoot
                // coroutine.
                hasDrop = true;
                selectedDrop = powerup;

                if (isCop)
                {
                    StartCoroutine("Shoot");
                    AudioSource.PlayClipAtPoint(copSound, transform.position);
                }
                else if (isFireman)
                {
                    AudioSource.PlayClipAtPoint(firemanSound, transform.position);
                }
                else if (isRunner)
                {
                    AudioSource.PlayClipAtPoint(runnerSound, transform.position);
                }
                else if (isSwat)
                {
                    AudioSource.PlayClipAtPoint(swatSound, transform.position);
                }
            }

            // An enemy spawned already flaming starts burning here; CatchFire would return early
            // for it because flaming is already true.
            if (flaming)
            {
                StartCoroutine("OnFire");
            }
        }
        else
        {
            if (isExplosive)
            {
                spriteRenderer = GetComponent<SpriteRenderer>();
                mainCollider = gameObject.GetComponent<CapsuleCollider2D>();
            }
        }

        // Every instance, objects included, needs a scene GameObject named "GAv4".
        googleAnalytics = GameObject.Find("GAv4").GetComponent(typeof(GoogleAnalyticsV4)) as GoogleAnalyticsV4;
		weakenedByGun = false;
	}

    // Update is called once per frame
    void Update()
    {
        // For an unrotated object this moves left by speed units per second.
        transform.Translate(-transform.right * Time.deltaTime * speed);

        // Vertical drift runs at 30% of speed and only while the object is inside the band;
        // crossing an edge flips up for the next frame.
        if (zigzag)
        {
            if (up)
            {
				if (transform.position.y < maxY)
				{
					transform.Translate(transform.up * Time.deltaTime * speed * 0.3f);
				
					if (transform.position.y >= maxY)
					{
						up = false;
					}
				}
            }
            else
            {
				if (transform.position.y > minY)
				{				
					transform.Translate(-transform.up * Time.deltaTime * speed * 0.3f);
				
					if (transform.position.y <= minY)
					{
						up = true;
					}
				}
            }
        }

        // Depth follows height, so objects lower on screen get a smaller z; an enemy sits 0.6
        // lower in z than an object at the same y.
        if (isObject)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.y);
        }
        else
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.y - 0.6f);
        }

        // Trigger hits only subtract health from explosives, so detonation happens here on the
        // next frame; Explode sets dead, so it fires once.
        if (health <= 0 && !dead)
        {
            if (isExplosive)
            {
                Explode();
            }
        }
    }

    /// <summary>
    /// Burns one health every 0.1 s, which is 10 per second, so 25 health runs out after about 2.5
    /// s. After death the dead check keeps DiedFromFire from repeating, but the loop keeps going
    /// while flaming stays true.
    /// </summary>
    IEnumerator OnFire()
    {
        while (flaming)
        {
            health--;
            UpdateHealthBar();

            if (health <= 0 && !dead)
            {
                animator.SetBool("deadBody", true);
                flamesAboveAnimator.SetBool("deadBody", true);
                flamesBelowAnimator.SetBool("deadBody", true);
                // Unlike Died, this path adds no score, kill counters or achievements.
                DiedFromFire();
            }
            yield return new WaitForSeconds(0.1f);
        }
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        // CatchFire retags a burning enemy as "EnemyFlaming", so fire spreads from one enemy to
        // each enemy it touches.
        if (coll.gameObject.tag == "EnemyFlaming")
        {
            if (!dead && !isObject)
            {
                CatchFire();
            }
        }
    }

    /// <summary>
    /// While the cop is alive, a shot comes about every 2.8 s (1.3 + 1.5). The loop ends for good
    /// once x is at or below 0 at the top of the loop, and a shot is also skipped if x drops to 0
    /// or below during the wait.
    /// </summary>
    IEnumerator Shoot()
    {
        while (!dead && isCop)
        {
            if (gameObject.transform.position.x <= 0)
            {
                break;
            }

            yield return new WaitForSeconds(1.3f);

            if (!dead)
            {
                if (gameObject.transform.position.x > 0)
                {
                    // The bullet spawns 2 units ahead on the left and is pushed along -right with
                    // force 500.
                    Transform newBullet = Instantiate(enemyBullet, new Vector3(transform.position.x - 2f, transform.position.y, transform.position.z), transform.rotation);
                    Rigidbody2D bulletRigidBody = newBullet.GetComponent(typeof(Rigidbody2D)) as Rigidbody2D;
                    bulletRigidBody.AddForce(transform.right * -500);

                    AudioSource.PlayClipAtPoint(pistolSounds[Random.Range(0, pistolSounds.Length)], transform.position);
                    googleAnalytics.LogEvent("In Game", "Action", "Enemy Fired Bullet", 0L);
                }
            }

            yield return new WaitForSeconds(1.5f);
        }
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        // Only objects react to triggers here; enemies take damage through EnemyPartHit instead.
        if (isObject)
        {
            if (coll.gameObject.tag == "Bullet" || coll.gameObject.tag == "SMGBullet" || coll.gameObject.tag == "EnemyBullet")
            {
                // Only the three bullet tags leave an impact effect at the bullet's x and y, 0.2
                // lower in z, and are destroyed; shotgun and explosion hits are left in place.
                Instantiate(objectHit, new Vector3(coll.gameObject.transform.position.x, coll.gameObject.transform.position.y, transform.position.z - 0.2f), transform.rotation);
                Destroy(coll.gameObject);

                if (!isExplosive)
                {
                    AudioSource.PlayClipAtPoint(objectHitSounds[Random.Range(0, objectHitSounds.Length)], transform.position);
                }
            }

            if (isExplosive)
            {
                if (!dead)
                {
                    // Each of these six tags removes 100 health at once.
                    if (coll.gameObject.tag == "Bullet" || coll.gameObject.tag == "SMGBullet" || coll.gameObject.tag == "ShotgunFar" || coll.gameObject.tag == "ShotgunClose" || coll.gameObject.tag == "Explosion" || coll.gameObject.tag == "EnemyBullet")
                    {
                        health -= 100;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Died runs only on the hit that first takes health to zero or below. The health bar, hit
    /// sound, headshot streak and gun flag are updated on every call, including hits after death.
    /// </summary>
    public void EnemyPartHit(int damageValue, string bodyPart, string damagerTag)
    {
        if (player.policePower)
        {
            health -= damageValue * damageMultiplier;
        }
        else
        {
            health -= damageValue;
        }

        if (health <= 0)
        {
            if (!dead)
            {
                // bodyPart picks the death animation; any other name plays none, but the kill is
                // still counted.
                if (bodyPart == "Head")
				{
                    animator.SetBool("deadHead", true);
                    flamesAboveAnimator.SetBool("deadHead", true);
                    flamesBelowAnimator.SetBool("deadHead", true);
					PlayGamesPlatform.Instance.IncrementAchievement("CgkI_Nu9pJQEEAIQCA", 1, (bool success) => {});
                    PlayGamesPlatform.Instance.IncrementAchievement("CgkI_Nu9pJQEEAIQCQ", 1, (bool success) => {});
                    PlayGamesPlatform.Instance.IncrementAchievement("CgkI_Nu9pJQEEAIQCg", 1, (bool success) => {});
                }
                else if (bodyPart == "Body")
				{
                    animator.SetBool("deadBody", true);
                    flamesAboveAnimator.SetBool("deadBody", true);
                    flamesBelowAnimator.SetBool("deadBody", true);
                }
                else if (bodyPart == "Legs")
				{ 
                    animator.SetBool("deadLeg", true);
                    flamesAboveAnimator.SetBool("deadLeg", true);
                    flamesBelowAnimator.SetBool("deadLeg", true);
                }

                Social.ReportProgress("CgkI_Nu9pJQEEAIQAg", 100.0f, (bool success) => {});
                PlayGamesPlatform.Instance.IncrementAchievement("CgkI_Nu9pJQEEAIQIg", 1, (bool success) => {});
                PlayGamesPlatform.Instance.IncrementAchievement("CgkI_Nu9pJQEEAIQIw", 1, (bool success) => {});
                PlayGamesPlatform.Instance.IncrementAchievement("CgkI_Nu9pJQEEAIQJA", 1, (bool success) => {});

                GameController.totalKills++;

                // Any pistol or SMG kill resets both multi-kill streaks. A shotgun kill resets the
                // explosion streak, and an explosion kill resets the shotgun streak. Example: two
                // shotgun kills in a row set singleShotgunKills to 2 and report an increment on
                // the second and on each later one.
                if (damagerTag == "Bullet")
                {
                    PlayGamesPlatform.Instance.IncrementAchievement("CgkI_Nu9pJQEEAIQCw", 1, (bool success) => {});
                    
                    Player.singleShotgunKills = 0;
                    Player.singleExplosionKills = 0;
                }
                else if (damagerTag == "SMGBullet")
                {
                    PlayGamesPlatform.Instance.IncrementAchievement("CgkI_Nu9pJQEEAIQDA", 1, (bool success) => {});

                    Player.singleShotgunKills = 0;
                    Player.singleExplosionKills = 0;
                }
                else if (damagerTag == "ShotgunClose" || damagerTag == "ShotgunFar")
                {
                    PlayGamesPlatform.Instance.IncrementAchievement("CgkI_Nu9pJQEEAIQDQ", 1, (bool success) => {});

                    Player.singleExplosionKills = 0;
                    Player.singleShotgunKills++;

                    if (Player.singleShotgunKills >= 2)
                    {
                        print("Successs");
                        PlayGamesPlatform.Instance.IncrementAchievement("CgkI_Nu9pJQEEAIQEA", 1, (bool success) => {});
                    }
                }
                else if (damagerTag == "Explosion")
                {
                    PlayGamesPlatform.Instance.IncrementAchievement("CgkI_Nu9pJQEEAIQDg", 1, (bool success) => {});

                    Player.singleExplosionKills++;
                    if (Player.singleExplosionKills >= 2)
                    {
                        PlayGamesPlatform.Instance.IncrementAchievement("CgkI_Nu9pJQEEAIQDw", 1, (bool success) => {});
                    }
                    Player.singleShotgunKills = 0;
                }

                Player.undamagedKillCount++;
                Player.perGameKillCount++;

                Died();
            }
        }
        UpdateHealthBar();
        AudioSource.PlayClipAtPoint(hitSounds[Random.Range(0, hitSounds.Length)], transform.position);
        // An explosion hitting the head still resets the streak; the report fires on the 15th
        // consecutive headshot and on every one after it.
        if (bodyPart == "Head" && damagerTag != "Explosion")
        {
            Player.headshotsInARow++;
            if (Player.headshotsInARow >= 15)
            {
                Social.ReportProgress("CgkI_Nu9pJQEEAIQBw", 100.0f, (bool success) => {});
            }
            googleAnalytics.LogEvent("In Game", "Action", "Player Headshot Enemy", 0L);
        }
        else
        {
            Player.headshotsInARow = 0;
        }

        if (damagerTag == "Bullet" || damagerTag == "SMGBullet" || damagerTag == "ShotgunClose" || damagerTag == "ShotgunFar")
        {
			weakenedByGun = true;
            googleAnalytics.LogEvent("In Game", "Action", "Player Bullet Hit Enemy", 0L);
        }
    }

    /// <summary>
    /// Kills outright whatever health remains, calls Died, then credits the same general kill
    /// achievements and counters as EnemyPartHit and breaks the headshot streak.
    /// </summary>
    public void Meleed()
    {
        health = 0;
        UpdateHealthBar();
        animator.SetBool("deadBody", true);
        flamesAboveAnimator.SetBool("deadBody", true);
        flamesBelowAnimator.SetBool("deadBody", true);
        Died();
        AudioSource.PlayClipAtPoint(meleedSounds[Random.Range(0, meleedSounds.Length)], transform.position);

        Social.ReportProgress("CgkI_Nu9pJQEEAIQAg", 100.0f, (bool success) => {});
        PlayGamesPlatform.Instance.IncrementAchievement("CgkI_Nu9pJQEEAIQIg", 1, (bool success) => {});
        PlayGamesPlatform.Instance.IncrementAchievement("CgkI_Nu9pJQEEAIQIw", 1, (bool success) => {});
        PlayGamesPlatform.Instance.IncrementAchievement("CgkI_Nu9pJQEEAIQJA", 1, (bool success) => {});
        Player.undamagedKillCount++;
        Player.perGameKillCount++;
        Player.headshotsInARow = 0;
        if (weakenedByGun)
        {
			PlayGamesPlatform.Instance.IncrementAchievement("CgkI_Nu9pJQEEAIQHg", 1, (bool success) => {});
        }
        
        GameController.totalMeleeKills++;
    }

    public void CatchFire()
    {
        // Does nothing if the enemy is already burning or is a fireman.
        if (!flaming)
        {
            if (!isFireman)
            {
                flaming = true;
                flamesAboveRenderer.enabled = true;
                flamesBelowRenderer.enabled = true;
                gameObject.tag = "EnemyFlaming";
                StartCoroutine("OnFire");
                googleAnalytics.LogEvent("In Game", "Action", "Enemy Caught Fire", 0L);
            }
        }
    }

    public void UpdateHealthBar()
    {
        if (!flaming)
        {
            animator.SetTrigger("hurt");
        }

        // t is 1 - health/startingHealth; 30 of 40 gives 0.25 of the way to red, and Color.Lerp
        // clamps t, so negative health shows pure red.
        healthSprite.color = Color.Lerp(Color.green, Color.red, 1 - (health * 1.0f) / (startingHealth * 1.0f));

        if (health > 0)
        {
            // Bar width is the health fraction times the full 0.3; zero or negative health
            // collapses it to width 0.
            healthBar.transform.localScale = new Vector3(((health * 1.0f) / (startingHealth * 1.0f)) * 0.3f, 0.3f, 1);
        }
        else
        {
            healthBar.transform.localScale = new Vector3(0, 0.3f, 1);
        }
    }

    void Died()
    {
        // Setting dead first makes later hits and fire ticks skip the death branches; the body
        // keeps drifting left at the fixed new speed.
        dead = true;
        gameController.AddScore(killPoints);
        zigzag = false;
        speed = 1.51f;
        StopCoroutine("Shoot");

        if (headCollider)
        {
            headCollider.enabled = false;
        }
        if (bodyCollider)
        {
            bodyCollider.enabled = false;
        }
        if (legCollider)
        {
            legCollider.enabled = false;
        }
        // A burning body keeps its main collider so its collisions can still set others alight
        // through OnCollisionEnter2D.
        if (mainCollider)
        {
            if (!flaming)
            {
                mainCollider.enabled = false;
            }
        }
        
        if (hasDrop)
        {
            // The pickup is parented to the body so it drifts along with it.
            Transform droppedPickup = Instantiate(selectedDrop, new Vector3(transform.position.x, transform.position.y, transform.position.z), transform.rotation);
            droppedPickup.transform.SetParent(gameObject.transform);
        }
        AudioSource.PlayClipAtPoint(moanSounds[Random.Range(0, moanSounds.Length)], transform.position);

        googleAnalytics.LogEvent("In Game", "Action", "Enemy Killed", 0L);
        if (Player.undamagedKillCount >= 50)
        {
            Social.ReportProgress("CgkI_Nu9pJQEEAIQEg", 100.0f, (bool success) => {});
        }
    }

    /// <summary>
    /// Same cleanup as Died, without score, moan sound or the undamaged-kill check. It is only
    /// reached from OnFire while flaming, so the main collider stays on.
    /// </summary>
    void DiedFromFire()
    {
        dead = true;
        zigzag = false;
        speed = 1.51f;
        StopCoroutine("Shoot");

        if (headCollider)
        {
            headCollider.enabled = false;
        }
        if (bodyCollider)
        {
            bodyCollider.enabled = false;
        }
        if (legCollider)
        {
            legCollider.enabled = false;
        }
        if (mainCollider)
        {
            if (!flaming)
            {
                mainCollider.enabled = false;
            }
        }

        if (hasDrop)
        {
            Transform droppedPickup = Instantiate(selectedDrop, new Vector3(transform.position.x, transform.position.y, transform.position.z), transform.rotation);
            droppedPickup.transform.SetParent(gameObject.transform);
        }

        googleAnalytics.LogEvent("In Game", "Action", "Enemy Died From Fire Damage", 0L);
    }

    void Explode()
    {
        dead = true;

        spriteRenderer.sprite = destroyedSprite;

        // Hides every child, health bar included, and swaps in the destroyed sprite.
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }

        // The explosion is placed at z -10 and parented so it moves with the object, and the
        // collider is disabled so later triggers don't reach it.
        Transform childExplosion = Instantiate(explosion, new Vector3(transform.position.x, transform.position.y, -10f), transform.rotation);
        childExplosion.transform.SetParent(gameObject.transform);

        mainCollider.enabled = false;
        AudioSource.PlayClipAtPoint(explosionSound, transform.position);

        googleAnalytics.LogEvent("In Game", "Action", "Barrel Exploded", 0L);
    }
}
