/*
 * Runs one round of the game: two coroutines spawn enemies and objects just past the right screen
 * edge, enemy waves grow harder on a fixed schedule, and score, combo and survival time are
 * tracked until GameOver freezes time and reports the stats. A melee begins with
 * StartSwipeProcess: SlowSpeed eases the time scale toward 0.1, StartSwipe picks one of four
 * directions and shows its arrow, and Update reads the swipe while timerActive is set. CheckSwipe
 * or MeleeFail then ends the melee, and RevertSpeed brings the scale back to 1. The flags
 * newSwipe, failed, correctSwipe, timerActive and isPaused are shared by these coroutines and
 * decide when each loop stops. Pause, mute, leaderboard and achievement handlers complete the
 * round, and leaderboard calls check the local user's login first.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic; 
using GooglePlayGames;
using UnityEngine.SocialPlatforms;

using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour 
{
	//Enemy vars
	public GameObject[] enemiesStandard;
    public GameObject[] enemiesSpecial;

    /// <summary>
    /// Exclusive upper bound of the random part of each wave's size; raised by one at several wave
    /// milestones.
    /// </summary>
    public int maxEnemyCount;
	/// <summary>
	/// Enemies in the current wave, drawn as a value from 0 to maxEnemyCount - 1 plus
	/// minEnemyCount.
	/// </summary>
	private int enemyCount;
	public float enemyStartWait;
	/// <summary>
	/// Upper bound in seconds of the random pause between enemies in a wave; lowered at wave
	/// milestones.
	/// </summary>
	public float enemySpawnWait;
	/// <summary>
	/// Upper bound in seconds of the random pause after a wave; lowered at more milestones than
	/// enemySpawnWait.
	/// </summary>
	public float enemyWaveWait;
    private GameObject selectedEnemy;
    /// <summary>
    /// Waves finished so far; the difficulty steps key off its multiples of 5 up to 90.
    /// </summary>
    private int waveCount;
    /// <summary>
    /// Lower bound added to each wave's random count; it starts at 1, so no wave is empty.
    /// </summary>
    private int minEnemyCount;

	//Object vars
	public GameObject[] objects;
	private int objectCount;
	public float objectStartWait;
	public float objectMinWait;
	/// <summary>
	/// objectMinWait to objectMaxWait is the range of the random delay between object spawn rolls.
	/// </summary>
	public float objectMaxWait;
	
	//Lane vars
	private float ySpawnMaxValue;
	private float ySpawnMinValue;

	//Other vars
	private Player player;

    //Melee timer vars
    public Text MeleeText;
    /// <summary>
    /// Set when a melee begins and cleared on success or failure; SlowSpeed loops only while it is
    /// true and RevertSpeed only while it is false.
    /// </summary>
    private bool newSwipe;
	private bool timerActive;
	/// <summary>
	/// Grows by ten times the scaled frame time while timerActive is set; reaching timerLimit fails
	/// the melee.
	/// </summary>
	private float timerCount;
	private float timerLimit;
	/// <summary>
	/// During a melee exactly one of right, left, up and down is true, naming the swipe direction
	/// that counts as correct.
	/// </summary>
	private bool right;
	private bool left;
	private bool up;
	private bool down;
	/// <summary>
	/// Set by Update on a matching swipe; CheckSwipe's loop ends on it and clears it again.
	/// </summary>
	private bool correctSwipe;
    public Transform arrowRight;
    public Transform arrowLeft;
    public Transform arrowUp;
    public Transform arrowDown;
    /// <summary>
    /// arrowToUse is the prefab for the chosen direction; arrowSpawned is the live instance that
    /// shrinks and is destroyed when the melee ends.
    /// </summary>
    private Transform arrowToUse;
    private Transform arrowSpawned;

    /// <summary>
    /// X position of the arrow prompt: a quarter of the screen width to the right of the camera
    /// centre.
    /// </summary>
    private float screenRightQuarterX;

	/// <summary>
	/// Guards MeleeFail so damage and penalties apply once per melee; it also ends CheckSwipe's
	/// loop.
	/// </summary>
	private bool failed;

	private int fingerCount;
	/// <summary>
	/// Index into Input.touches of the finger whose swipe is read when only one touch is down.
	/// </summary>
	private int meleeFinger;
	private bool meleeStarted;

	/// <summary>
	/// Start point of the swipe in screen pixels; an x of -1 marks that no swipe is in progress.
	/// </summary>
	Vector2 touchOrigin = -Vector2.one;

    //Combo & score vars
    public Text scoreText;
    public Text comboText;
    private float comboTimer;
    /// <summary>
    /// Seconds of scaled time a combo survives without a new AddScore call.
    /// </summary>
    private float comboTimeLimit;
    /// <summary>
    /// Static; set by AddScore, and cleared by Update when the combo window passes or by MeleeFail.
    /// </summary>
    public static bool comboActive;
    private int comboCount;
    /// <summary>
    /// Highest comboCount reached this round, shown at game over and sent to a leaderboard.
    /// </summary>
    private int maxCombo;

    /// <summary>
    /// Spawn x: the right screen edge plus 2 world units, so new things appear off screen.
    /// </summary>
    private float screenRightX;

    //Game over, menu & pause vars
    public bool gameOver;
    private bool restart;

    private int score;

    public GameObject inGamePanel;
    public GameObject gameOverPanel;
    public GameObject gameOverStatPanel;
        public Text statText;
    public GameObject gameOverButtonPanel;

    public GameObject pausePanel;

    public Button gpsButton;

    private bool isPaused;
    
    /// <summary>
    /// Time scale saved by Pause and GameOver; Resume restores it, so a pause during a melee
    /// resumes at the slowed speed.
    /// </summary>
    private float preModifiedTimeScale;
    
    //Leaderboard stats
    [HideInInspector] public static int totalKills;
    /// <summary>
    /// Static round totals, reset in Start and reported by GameOver and UpdateLeaderboard.
    /// </summary>
    [HideInInspector] public static int totalMeleeKills;
    /// <summary>
    /// Seconds of scaled time while Player.playerDead is false; GameOver splits it into minutes and
    /// seconds.
    /// </summary>
    private float timeSurvived;
    private float timeSurvivedSeconds;
    private float timeSurvivedMinutes;
    private string finalTimeSurvived;
    private string timeSurvivedFormatted;

    //GPS panel vars
    public GameObject gpsPanel;
    /// <summary>
    /// Mirrors whether gpsPanel is active so that GPSSettingsButton can toggle it.
    /// </summary>
    private bool gpsPanelShowing;
    public Text gpsStatusText;
    public Text gpsLoginRetryButtonText;
    /// <summary>
    /// Both retry labels are always given the same text.
    /// </summary>
    public Text gpsLoginRetryButtonTextDupe;

    //Failed sounds
    public AudioClip[] meleeFailSounds;

    //Mute button stuff
    public GameObject muteBtn;
    public GameObject unMuteBtn;
    /// <summary>
    /// Current mute state; MuteAudio flips it and the preference stored under mutedKey, 1 for muted
    /// and 0 for unmuted.
    /// </summary>
    private bool muted;

    string mutedKey = "mutekey";

    //Google Analytics
    private GoogleAnalyticsV4 googleAnalytics;

    /// <summary>
    /// Successful melees since the last failure or round start; decides which melee achievement is
    /// reported.
    /// </summary>
    public static int meleeInARow;

	void Start () 
	{
        // Spawn heights are drawn between these two values, so any y from -1.6 to 4.0.
        ySpawnMaxValue = 4.0f;
        ySpawnMinValue = -1.6f;

		//Finds player from game scene
		player = FindObjectOfType(typeof(Player)) as Player;

		// Aspect times orthographic size is half the visible width; e.g. aspect 1.78 and size 5
		// give 8.89, so the arrow sits at 4.44 and spawns happen at 10.89.
		screenRightQuarterX = ((Camera.main.aspect * Camera.main.orthographicSize) / 2);
        screenRightX = (Camera.main.aspect * Camera.main.orthographicSize) + 2;

		gameOver = false;

		score = 0;
		// Shows 0 right away, before any kill.
		UpdateScore();

		waveCount = 0;
        minEnemyCount = 1;

		comboTimer = 0;
		comboTimeLimit = 5.0f;
		comboActive = false;
		comboCount = 0;
		maxCombo = 0;

		// Coroutines are started by name so that GameOver can stop SpawnEnemies with the same
		// string.
		StartCoroutine ("SpawnEnemies");
		StartCoroutine ("SpawnObjects");

		timerActive = false;
		// Compared against timerCount, which gains 10 per scaled second, so the window is 0.085
		// scaled seconds; at a 0.1 time scale that is about 0.85 real seconds.
		timerLimit = 0.85f;
		timerCount = 0;
		left = false;
		right = false;
		up = false;
		down = false;

		correctSwipe = false;

		failed = false;

		fingerCount = 0;
		meleeFinger = 0;
		meleeStarted = false;

        isPaused = false;

        gpsPanelShowing = false;

        totalKills = 0;
        totalMeleeKills = 0;

        timeSurvived = 0;

        // The in-game GPS button only works for a signed-in user.
        if(!Social.localUser.authenticated)
        {
            gpsButton.interactable = false;
        }

        // Needs a scene object named GAv4 with a GoogleAnalyticsV4 component; every later
        // analytics call goes through this reference.
        googleAnalytics = GameObject.Find("GAv4").GetComponent(typeof(GoogleAnalyticsV4)) as GoogleAnalyticsV4;

        if(PlayerPrefs.HasKey(mutedKey))
        {
            // muted is set to false first so that MuteAudio toggles into the muted state and swaps
            // the buttons; that call also logs a Mute event.
            if(PlayerPrefs.GetInt(mutedKey) == 1)
            {
                muted = false;
                MuteAudio();
            }
        }

        googleAnalytics.LogScreen("In Game");

        // Each round start adds one step to all three stampede achievements; the result callbacks
        // ignore success.
        PlayGamesPlatform.Instance.IncrementAchievement("YOUR_ACHIEVEMENT_ID_STAMPEDE_I", 1, (bool success) =>
        {

        });

        PlayGamesPlatform.Instance.IncrementAchievement("YOUR_ACHIEVEMENT_ID_STAMPEDE_II", 1, (bool success) =>
        {

        });

        PlayGamesPlatform.Instance.IncrementAchievement("YOUR_ACHIEVEMENT_ID_STAMPEDE_III", 1, (bool success) =>
        {

        });

        meleeInARow = 0;
	}

	void Update ()
	{
		// Swipe input is read only while a melee's timer is running.
		if(timerActive == true)
		{
			// Scaled deltaTime shrinks with the time scale, so the window stretches in real time;
			// e.g. at scale 0.1 and 60 fps each frame adds about 0.017, failing after about 51
			// frames.
			timerCount += (Time.deltaTime * 10.0f);
			
			if (timerCount >= timerLimit && !failed)
			{
				MeleeFail ();
            }


            // Each stays 0 unless a swipe finishes this frame; then one of them becomes 1 or -1.
            int horizontal = 0;
            int vertical = 0;

	        // With two or more fingers down, only the second touch is used as the swipe.
	        if (Input.touchCount > 1 && timerActive == true)
	        {
	            //Store the second touch detected.
	            Touch myTouch = Input.touches[1];
	            
	            //Check if the phase of that touch equals Began
	            if (myTouch.phase == TouchPhase.Began)
	            {
	                //If so, set touchOrigin to the position of that touch
	                touchOrigin = myTouch.position;
	            }

	            //If the touch phase is not Began, and instead is equal to Ended:
	            else if (myTouch.phase == TouchPhase.Ended)
	            {
	                //Set touchEnd to equal the position of this touch
	                Vector2 touchEnd = myTouch.position;
	                
	                //Calculate the difference between the beginning and end of the touch on the x axis.
	                float x = touchEnd.x - touchOrigin.x;
	                
	                //Calculate the difference between the beginning and end of the touch on the y axis.
	                float y = touchEnd.y - touchOrigin.y;
	                
	                //Reset touchOrigin.x to -1.
	                touchOrigin.x = -1;
	                
	                //Check if the difference along the x axis is greater than the difference along the y axis.
	                if (Mathf.Abs(x) > Mathf.Abs(y))
	                    //If x is greater than zero, set horizontal to 1, otherwise set it to -1
	                    horizontal = x > 0 ? 1 : -1;
	                else
	                    //If y is greater than zero, set vertical to 1, otherwise set it to -1
	                    vertical = y > 0 ? 1 : -1;
	            }
	        }

	        else if(timerActive == true)
	        {
				// fingerCount counts touches so the first one seen in the Began phase is
				// remembered by its index.
				fingerCount = 0;
								
				foreach (Touch touch in Input.touches)
				{
					// Only the first new touch while no melee swipe is in progress is taken; later
					// touches are ignored.
					if(meleeStarted == false && touch.phase == TouchPhase.Began)
					{
						meleeFinger = fingerCount;
						print(meleeFinger);
						meleeStarted = true;
						touchOrigin = Input.touches[meleeFinger].position;
					}

					fingerCount += 1;
				}

				//If the touch phase is equal to Ended:
	            if (meleeStarted == true && Input.touches[meleeFinger].phase == TouchPhase.Ended)
	            {
					print("Touch ended");

	                //Set touchEnd to equal the position of this touch
					Vector2 touchEnd = Input.touches[meleeFinger].position;
	                
	                //Calculate the difference between the beginning and end of the touch on the x axis.
	                float x = touchEnd.x - touchOrigin.x;

	                //Calculate the difference between the beginning and end of the touch on the y axis.
	                float y = touchEnd.y - touchOrigin.y;

	                //Reset touchOrigin.x to -1.
	                touchOrigin.x = -1;

	                //Check if the difference along the x axis is greater than the difference along the y axis.
	                if (Mathf.Abs(x) > Mathf.Abs(y))
	                    //If x is greater than zero, set horizontal to 1, otherwise set it to -1
	                    horizontal = x > 0 ? 1 : -1;
	                else
	                    //If y is greater than zero, set vertical to 1, otherwise set it to -1
	                    vertical = y > 0 ? 1 : -1;

					// Lets a new touch start another swipe within the same melee window.
					meleeStarted = false;
	            }
			}
	        
	        //Check if we have a non-zero value for horizontal or vertical
	        if(horizontal != 0 || vertical != 0)
	        {
				print("Swipe");

				// && binds tighter than ||, so this is true when the one active direction matches
				// the swipe, e.g. up set and vertical 1.
				if (right == true && horizontal == 1 || left == true && horizontal == -1 || up == true && vertical == 1 || down == true && vertical == -1)
				{
					correctSwipe = true;
				}

				else
				{
					// A swipe in any other direction fails the melee at once.
					MeleeFail ();
				}
	        }
		}

        if (Input.GetKeyUp(KeyCode.Menu))
        {
            // The Menu key only pauses; it never resumes.
            if (gameOver == false && isPaused == false)
            {
                Pause();
            }
        }

        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // The back key quits from the pause or game-over screens and pauses otherwise.
            if (isPaused == true || gameOver == true)
            {
                Application.Quit();
            }

            else
            {
                Pause();
            }
        }
        
        // comboTimer counts scaled seconds since the last AddScore; after comboTimeLimit the combo
        // and its label reset to 0, and this branch rewrites the label every frame while no combo
        // is active.
        if(comboActive == true && comboTimer <= comboTimeLimit)
        {
            comboTimer += Time.deltaTime;
            comboActive = true;
        }
        
        else
        {
            comboActive = false;
            comboCount = 0;
            comboText.text = comboCount + "x\nCOMBO";
        }

        // Survival time stops counting once the player is flagged dead.
        if(Player.playerDead == false)
        {
            timeSurvived += Time.deltaTime;
        }
	}

    /// <summary>
    /// Endless wave loop: spawns a random number of enemies one at a time, waits, then applies the
    /// difficulty step for the new wave count; it ends when gameOver is seen after a wave or when
    /// GameOver stops it by name.
    /// </summary>
    IEnumerator SpawnEnemies ()
	{
		yield return new WaitForSeconds (enemyStartWait);

		while (true)
		{
            // Random.Range with ints excludes the top, so with maxEnemyCount 3 and minEnemyCount 1
            // a wave has 1 to 3 enemies.
            enemyCount = Random.Range(0,maxEnemyCount) + minEnemyCount;

			for (int i = 0; i < enemyCount; i++)
			{		
				// 0 to 100 inclusive, so values 0 to 4 (5 of 101) pick a special enemy.
				int specialEnemyChance = Random.Range(0,101);

				float tempYValue = Random.Range(ySpawnMinValue, ySpawnMaxValue);
			
				if(specialEnemyChance < 5)
				{
				selectedEnemy = enemiesSpecial[Random.Range(0, enemiesSpecial.Length)];
				}

				else
				{
				selectedEnemy = enemiesStandard[Random.Range(0, enemiesStandard.Length)];
				}
									
				// z copies the lane's y, so each enemy's depth matches its height.
				Vector3 spawnPosition = new Vector3(screenRightX, tempYValue, tempYValue);
				Quaternion spawnRotation = Quaternion.identity;
				Instantiate (selectedEnemy, spawnPosition, spawnRotation);
				// Float Random.Range, so the gap is anywhere from 0 to enemySpawnWait seconds.
				yield return new WaitForSeconds (Random.Range(0, enemySpawnWait));
			}

			yield return new WaitForSeconds (Random.Range(0, enemyWaveWait));

            // The milestone steps below are cumulative: by wave 90 the per-enemy wait has dropped
            // by 1.8 s and the wave wait by 2.8 s, while maxEnemyCount has risen by 11 and
            // minEnemyCount by 8; later waves change nothing.
            waveCount += 1;

            //First level, enemies get faster & spawn quicker - game gets a little harder
            if (waveCount == 5)
            {
                enemySpawnWait -= 0.1f;
                enemyWaveWait -= 0.1f;
            }

            //First max increase, game gets a little harder
            else if (waveCount == 10)
            {
                maxEnemyCount += 1;
                enemySpawnWait -= 0.1f;
                enemyWaveWait -= 0.1f;
            }

            //First min increase, game gets a little harder
            else if (waveCount == 15)
            {
                minEnemyCount += 1;
                enemySpawnWait -= 0.1f;
                enemyWaveWait -= 0.1f;
            }

            //First speed + max increase, game gets a little harder
            else if (waveCount == 20)
            {
                maxEnemyCount += 1;
                enemySpawnWait -= 0.1f;
                enemyWaveWait -= 0.1f;
            }

            //Max & min waves increase, game gets a little harder
            else if (waveCount == 25)
            {
                minEnemyCount += 1;
                maxEnemyCount += 1;
                enemySpawnWait -= 0.2f;
                enemyWaveWait -= 0.2f;
            }

            //Game gets a little harder
            else if (waveCount == 30)
            {
                minEnemyCount += 1;
                maxEnemyCount += 1;
                enemySpawnWait -= 0.1f;
                enemyWaveWait -= 0.1f;

                googleAnalytics.LogEvent("In Game", "Action", "Passed 30 Waves", 0);
            }

            //Game gets a little harder
            else if (waveCount == 35)
            {
                minEnemyCount += 1;
                maxEnemyCount += 1;
                enemySpawnWait -= 0.2f;
                enemyWaveWait -= 0.2f;
            }

            //Game gets a little harder
            else if (waveCount == 40)
            {
                maxEnemyCount += 1;
                enemySpawnWait -= 0.1f;
                enemyWaveWait -= 0.1f;
            }

            //Game gets a little harder
            else if (waveCount == 45)
            {
                enemySpawnWait -= 0.2f;
                enemyWaveWait -= 0.2f;
            }

            //Game gets a little harder
            else if (waveCount == 50)
            {
                enemySpawnWait -= 0.2f;
                enemyWaveWait -= 0.2f;
            }

            //Game shouldn't get easier from here on

            //Game gets a little harder
            else if (waveCount == 55)
            {
                maxEnemyCount += 1;
                enemySpawnWait -= 0.2f;
                enemyWaveWait -= 0.2f;
            }

            //Game gets a little harder
            else if (waveCount == 60)
            {
                minEnemyCount += 1;
                maxEnemyCount += 1;
                enemySpawnWait -= 0.2f;
                enemyWaveWait -= 0.2f;

                googleAnalytics.LogEvent("In Game", "Action", "Passed 60 Waves", 0);
            }

            //Game gets a little harder
            else if (waveCount == 65)
            {
                enemyWaveWait -= 0.2f;
            }

            //Game gets a little harder
            else if (waveCount == 70)
            {
                enemyWaveWait -= 0.2f;
            }

            //Game gets a little harder
            else if (waveCount == 75)
            {
                enemyWaveWait -= 0.2f;
            }

            //Game gets a little harder
            else if (waveCount == 80)
            {
                minEnemyCount += 1;
                maxEnemyCount += 1;
                enemyWaveWait -= 0.2f;
            }

            //Game gets a little harder
            else if (waveCount == 85)
            {
                minEnemyCount += 1;
                maxEnemyCount += 1;
                enemyWaveWait -= 0.2f;
            }

            //Game gets a little harder
            else if (waveCount == 90)
            {
                minEnemyCount += 1;
                maxEnemyCount += 1;

                googleAnalytics.LogEvent("In Game", "Action", "Passed 90 Waves", 0);
            }

            // Checked once per wave, after the waits, so a wave in progress finishes unless
            // GameOver stops the coroutine.
            if (gameOver == true) 
			{
				break;
			}
	    }
	}

	/// <summary>
	/// After each objectMinWait to objectMaxWait seconds it has an even chance to spawn one random
	/// object at a random height off the right edge.
	/// </summary>
	IEnumerator SpawnObjects ()
	{
		yield return new WaitForSeconds (objectStartWait);
		while (true)
		{

			// Integer range 0 to 1, so half the rolls spawn nothing.
			objectCount = Random.Range(0, 2);

			if (objectCount == 1) 
			{		
				float tempYValue = Random.Range(ySpawnMinValue, ySpawnMaxValue);
			
				GameObject selectedObject = objects[Random.Range(0, objects.Length)];
									
				Vector3 spawnPosition = new Vector3 (screenRightX, tempYValue, tempYValue);
				Quaternion spawnRotation = Quaternion.identity;
				Instantiate (selectedObject, spawnPosition, spawnRotation);
			}

			float waitTime = Random.Range(objectMinWait, objectMaxWait); 

			// GameOver does not stop this coroutine by name; it sets the time scale to 0, which
			// holds this scaled wait, and the flag check below ends the loop if time resumes.
			yield return new WaitForSeconds (waitTime);

			if (gameOver == true) 
			{
				break;
			}			
		}
	}

	/// <summary>
	/// Public entry point of a melee: flags it, shows the prompt and starts slowing time;
	/// StartSwipe follows once SlowSpeed finishes.
	/// </summary>
	public void StartSwipeProcess()
	{
		newSwipe = true;
		StartCoroutine ("SlowSpeed");
		MeleeText.text = "GET READY";
	}

    public IEnumerator SlowSpeed()
	{
		// Steps down once per frame and ends when the scale reaches 0.1, newSwipe is cleared or
		// the game ends; while the game is paused it waits. StartSwipe runs in every case.
		while (newSwipe == true && gameOver == false && (isPaused == true || Time.timeScale > 0.1f))
		{
			if (isPaused == false)
			{
				// Each frame removes 1.1 times the fixed step; with a 0.02 s step that is 0.022,
				// so 1.0 reaches 0.1 in about 41 frames.
				Time.timeScale -= Time.fixedDeltaTime * 1.1f;

				if(Time.timeScale < 0.1f)
				{
					Time.timeScale = 0.1f;
				}
			}
			
			yield return null;
		}

		StopCoroutine ("SlowSpeed");
		StartSwipe ();
	}

	/// <summary>
	/// Resets the direction flags, the failure flag and finger tracking, picks one of four
	/// directions, spawns its arrow and only then starts the timer, because Update reads these
	/// flags as soon as timerActive is set.
	/// </summary>
	public void StartSwipe()
	{
		MeleeText.text = string.Empty;

		right = false;
		left = false;
		up = false;
		down = false;

		failed = false;

		fingerCount = 0;
		meleeFinger = 0;
		meleeStarted = false;

		// Integer range 0 to 3, one value per direction.
		int chosenSwipe = Random.Range (0, 4);

		if (chosenSwipe == 0)
		{			
			right = true;
            arrowToUse = arrowRight;
        }

		else if (chosenSwipe == 1)
		{
			left = true;
            arrowToUse = arrowLeft;
        }

		else if (chosenSwipe == 2)
		{
			up = true;
            arrowToUse = arrowUp;
        }

		else if (chosenSwipe == 3)
		{
			down = true;
            arrowToUse = arrowDown;
        }

        else
        {
            down = true;
            arrowToUse = arrowDown;
        }

        // The arrow appears at y 1 and z -14.5, a quarter screen to the right of centre.
        arrowSpawned = Instantiate(arrowToUse, new Vector3(screenRightQuarterX, 1.0f, -14.5f), Quaternion.identity);

        StartTimer ();

	}

	/// <summary>
	/// Enables swipe reading in Update and starts CheckSwipe to wait for the result.
	/// </summary>
	void StartTimer()
	{
		timerActive = true;
		StartCoroutine ("CheckSwipe");
	}

	/// <summary>
	/// Ends swipe reading and clears the direction flags and timer count, so no swipe matches until
	/// StartSwipe sets a new direction.
	/// </summary>
	void StopTimer()
	{
		timerActive = false;

		right = false;
		left = false;
		up = false;
		down = false;

		timerCount = 0;
	}

	/// <summary>
	/// Waits frame by frame, shrinking the arrow, until Update reports a correct swipe or MeleeFail
	/// sets failed; only the success path does anything after the loop.
	/// </summary>
	public IEnumerator CheckSwipe()
	{
		while (correctSwipe == false && failed == false)
		{
            if(arrowSpawned != null)
            {
                // Shrinks by 0.01 per frame and stops once x is 0.006 or less.
                if(arrowSpawned.transform.localScale.x > 0.006f)
                {
                    arrowSpawned.transform.localScale -= new Vector3(0.01f, 0.01f, 0);
                }
            }
			yield return null;
		}

		if (failed == false)
		{
			correctSwipe = false;
			// Clearing newSwipe is what lets RevertSpeed's loop run.
			newSwipe = false;
			
			StopTimer ();
			
            if (arrowSpawned != null)
            {
			    Destroy (arrowSpawned.gameObject);
            }
			// Tells the player the melee landed through Meleed and ActivateColliderNow.
			player.playerCollidedWithObjectController.Meleed();

			player.ActivateColliderNow ();
			
			MeleeText.text = "NICE";
			
			StartCoroutine (RevertSpeed());				
			StopCoroutine ("CheckSwipe");
            
			googleAnalytics.LogEvent("In Game", "Action", "Successful Melee", 0);

            // Resets the static Player.attackTimerCount after each successful melee.
            Player.attackTimerCount = 0;

            meleeInARow += 1;

            // Reported at 100% on every success within each band: 5 to 14 in a row reports I, 15
            // to 29 reports II, and 30 or more reports III.
            if(meleeInARow >= 5 && meleeInARow < 15)
            {
                Social.ReportProgress("YOUR_ACHIEVEMENT_ID_MELEE_I", 100.0f, (bool success) =>
                {

                });
            }

            else if(meleeInARow >= 15 && meleeInARow < 30)
            {
                Social.ReportProgress("YOUR_ACHIEVEMENT_ID_MELEE_II", 100.0f, (bool success) =>
                {

                });
            }

            else if(meleeInARow >= 30)
            {
                Social.ReportProgress("YOUR_ACHIEVEMENT_ID_MELEE_III", 100.0f, (bool success) =>
                {

                });
            }
		}
	}

	public IEnumerator RevertSpeed()
    {
		// Stops if a new melee sets newSwipe, so it never competes with SlowSpeed over the time
		// scale, and holds the scale while the game is paused.
		while (newSwipe == false && gameOver == false && Time.timeScale < 1)
		{
			if (isPaused == false)
			{
				// Adds 1.1 times the fixed step per unpaused frame and clamps at 1, mirroring
				// SlowSpeed.
				Time.timeScale += Time.fixedDeltaTime * 1.1f;
			}
			
			if(Time.timeScale > 1.0f)
			{
				Time.timeScale = 1.0f;
			}
			
			yield return null;
		}
		
		// The label is set to a space, replacing NICE or OUCH! once the speed is back.
		MeleeText.text = " ";
		
		StopCoroutine ("RevertSpeed");

	}

	/// <summary>
	/// Ends a melee as failed: the guarded block runs once per melee, while the timer stop, combo
	/// drop and fail sound run on every call.
	/// </summary>
	void MeleeFail()
	{
		if (failed == false)
		{
			// Clearing newSwipe first lets RevertSpeed start its loop.
			newSwipe = false;
			
			MeleeText.text = "OUCH!";

            MeleeText.enabled = true;

            StartCoroutine ("RevertSpeed");
			
			player.ActivateColliderSoon ();
			
			Handheld.Vibrate();

            if (arrowSpawned != null)
            {
                Destroy(arrowSpawned.gameObject);
            }

            // Fixed 50 damage with the cause "Melee".
            player.DamagePlayer(50, "Melee");
			
			failed = true;
			
			googleAnalytics.LogEvent("In Game", "Action", "Failed Melee", 0);

            PlayGamesPlatform.Instance.IncrementAchievement("YOUR_ACHIEVEMENT_ID_FLESHY_SNACK_I", 1, (bool success) =>
            {

            });

            // Resets the static Player.undamagedKillCount and the melee streak.
            Player.undamagedKillCount = 0;

            meleeInARow = 0;
		}
		
		StopTimer ();

		// Update sees this on the next frame and resets comboCount and its label.
		comboActive = false;

        // Random clip from meleeFailSounds, played at this object's position.
        AudioSource.PlayClipAtPoint(meleeFailSounds[Random.Range(0,meleeFailSounds.Length)], transform.position);
	}

	public void PlayerDeath()
	{
		GameOver ();
	}
	
	/// <summary>
	/// Each call extends the combo: comboCount rises first, and if a combo was already active the
	/// points are multiplied by it; e.g. three 10-point kills within 5 s add 10, 20 and 30.
	/// </summary>
	public void AddScore (int newScoreValue)
	{
        comboCount += 1;
        comboText.text = comboCount + "x\nCOMBO";
		
		if (comboActive == true)
		{
            score += newScoreValue * comboCount;
        }

		else
		{
			score += newScoreValue;
		}

		comboActive = true;
		// Restarts the 5-second combo window.
		comboTimer = 0;

		if(maxCombo < comboCount)
		{
			maxCombo = comboCount;
		}

		UpdateScore ();
	}
	
	void UpdateScore ()
	{
		scoreText.text = string.Empty + score;
	}

	/// <summary>
	/// Freezes the round: marks gameOver, fills the stats panel, stops the melee and enemy
	/// coroutines, sets the time scale to 0 and sends the stats.
	/// </summary>
	public void GameOver ()
	{
		gameOver = true;

        // e.g. 125.7 s gives 5 seconds and 2 minutes, shown as 02:05.
        timeSurvivedSeconds = Mathf.Floor(timeSurvived % 60);
        timeSurvivedMinutes = Mathf.Floor(timeSurvived / 60);

        finalTimeSurvived = string.Format("{0:00}:{1:00}", timeSurvivedMinutes, timeSurvivedSeconds);

        statText.text = "SCORE: " + score +
                        "\nTOTAL KILLS: " + totalKills +
                        "\nMELEE KILLS: " + totalMeleeKills +
                        "\nMAX COMBO: " + maxCombo +
                        "\nTIME SURVIVED: " + finalTimeSurvived;

        gameOverPanel.SetActive(true);

		StopCoroutine ("RevertSpeed");
		StopCoroutine ("CheckSwipe");
		StopCoroutine ("SpawnEnemies");

        // Stored as Pause does; Restart and MainMenu set the scale back to 1 themselves.
        preModifiedTimeScale = Time.timeScale;

		Time.timeScale = 0.0f;

        UpdateLeaderboard();

        googleAnalytics.LogScreen("Game Over - Stats Panel");
	}

    /// <summary>
    /// Sends five stats when signed in and otherwise asks the user to log in; each result callback
    /// overwrites gpsStatusText, so the last callback to run decides the message, and any failure
    /// switches the labels to RETRY.
    /// </summary>
    void UpdateLeaderboard()
    {
        if (Social.localUser.authenticated)
        {
            //SCORE
            Social.ReportScore(score, "YOUR_LEADERBOARD_ID_HIGHEST_SCORE", (bool success) =>
            {
                if (success)
                {
                    gpsStatusText.text = "Score Submitted to Leaderboard.";
                }

                else
                {
                    gpsStatusText.text = "Score Submission Failed. Check your network connection.";
                    gpsLoginRetryButtonText.text = "RETRY";
                    gpsLoginRetryButtonTextDupe.text = "RETRY";
                }
            });

            //TOTAL KILLS
            Social.ReportScore(totalKills, "YOUR_LEADERBOARD_ID_HIGHEST_TOTAL_KILLS", (bool success) =>
			{
				if (success)
				{
					gpsStatusText.text = "Score Submitted to Leaderboard.";
				}
				
				else
				{
					gpsStatusText.text = "Score Submission Failed. Check your network connection.";
					gpsLoginRetryButtonText.text = "RETRY";
					gpsLoginRetryButtonTextDupe.text = "RETRY";
				}
			});

            //TOTAL MELEE KILLS
            Social.ReportScore(totalMeleeKills, "YOUR_LEADERBOARD_ID_HIGHEST_TOTAL_MELEE_KILLS", (bool success) =>
			{
				if (success)
				{
					gpsStatusText.text = "Score Submitted to Leaderboard.";
				}
				
				else
				{
					gpsStatusText.text = "Score Submission Failed. Check your network connection.";
					gpsLoginRetryButtonText.text = "RETRY";
					gpsLoginRetryButtonTextDupe.text = "RETRY";
				}
			});

            //MAX COMBO
            Social.ReportScore(maxCombo, "YOUR_LEADERBOARD_ID_HIGHEST_COMBO", (bool success) =>
			{
				if (success)
				{
					gpsStatusText.text = "Score Submitted to Leaderboard.";
				}
				
				else
				{
					gpsStatusText.text = "Score Submission Failed. Check your network connection.";
					gpsLoginRetryButtonText.text = "RETRY";
					gpsLoginRetryButtonTextDupe.text = "RETRY";
				}
			});

            //TIME SURVIVED
            Social.ReportScore(System.Convert.ToInt64(timeSurvived * 1000), "YOUR_LEADERBOARD_ID_HIGHEST_TIME_SURVIVED", (bool success) =>
            {
                if (success)
                {
                    gpsStatusText.text = "Score Submitted to Leaderboard.";
                }

                else
                {
                    gpsStatusText.text = "Score Submission Failed. Check your network connection.";
                    gpsLoginRetryButtonText.text = "RETRY";
                    gpsLoginRetryButtonTextDupe.text = "RETRY";
                }
            });

        }

        else
        {
            gpsStatusText.text = "Login to submit score to leaderboard.";
            gpsLoginRetryButtonText.text = "LOG IN";
            gpsLoginRetryButtonTextDupe.text = "LOG IN";
        }

    }

    public void GPSSettingsButton()
    {
        if(gpsPanelShowing == false)
        {
            gpsPanel.SetActive(true);
            gpsPanelShowing = true;
        }

        else
        {
            gpsPanel.SetActive(false);
            gpsPanelShowing = false;
        }
    }

    /// <summary>
    /// The same button resubmits when signed in and logs in otherwise; Login resubmits on success.
    /// </summary>
    public void GPSLoginRetryButton()
    {
        if (Social.localUser.authenticated)
        {
            UpdateLeaderboard();
        }

        else
        {
            Login();
        }


        googleAnalytics.LogEvent("In Game", "Clicked Button", "GPS Login / Retry", 0);
    }

    public void Login()
    {
        gpsStatusText.text = "Logging in";

        // The callback runs after the login attempt; success goes straight to UpdateLeaderboard.
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                UpdateLeaderboard();
            }

            else
            {
                gpsStatusText.text = "Login or score submission failed. Check your connection.";
            }
        });
    }

    public void ShowLeaderboard()
    {
        if(Social.localUser.authenticated)
        {
            Social.ShowLeaderboardUI();
        }

        else
        {
            gpsStatusText.text = "Login to view leaderboard and submit scores.";
        }

        googleAnalytics.LogEvent("In Game", "Clicked Button", "Show Leaderboard", 0);
    }

    public void ShowAchievements()
    {
        if (Social.localUser.authenticated)
        {
            Social.ShowAchievementsUI();
        }

        else
        {
            gpsStatusText.text = "Login to view achievements.";
        }

        googleAnalytics.LogEvent("In Game", "Clicked Button", "Show Achievements", 0);
    }

    /// <summary>
    /// Swaps the game-over stats panel for the button panel.
    /// </summary>
    public void NextPanel()
    {
        gameOverStatPanel.SetActive(false);
        gameOverButtonPanel.SetActive(true);

        googleAnalytics.LogScreen("Game Over - Buttons Panel");
    }

    /// <summary>
    /// Saves the current time scale so that Resume can restore it, then stops time; SlowSpeed and
    /// RevertSpeed check isPaused, so they leave the 0 untouched.
    /// </summary>
    void Pause()
    {
        isPaused = true;

        preModifiedTimeScale = Time.timeScale;

        Time.timeScale = 0.0f;

        pausePanel.SetActive(true);

        googleAnalytics.LogEvent("In Game", "Clicked Button", "Pause", 0);
    }

    public void Resume()
    {
        isPaused = false;

        Time.timeScale = preModifiedTimeScale;

        pausePanel.SetActive(false);

        googleAnalytics.LogEvent("In Game", "Clicked Button", "Resume", 0);
    }

    public void Restart()
    {
        // The time scale and Player.playerDead are static and outlive the scene load, so both are
        // reset before Main is reloaded.
        Time.timeScale = 1f;

        Player.playerDead = false;

        SceneManager.LoadScene("Main");
    }

    public void MainMenu()
    {
        // Same resets as Restart before the Menu scene is loaded.
        Time.timeScale = 1f;

        Player.playerDead = false;

        SceneManager.LoadScene("Menu");
    }

    /// <summary>
    /// Toggles the global volume between 0 and 1, swaps which button shows and stores the state
    /// under mutedKey, writing only when the stored value differs.
    /// </summary>
    public void MuteAudio()
    {
      if(muted == false)
      {
        AudioListener.volume = 0;
        muted = true;
        muteBtn.SetActive(false);
        unMuteBtn.SetActive(true);
      
        // Save muted preference as muted (1)
        if(PlayerPrefs.HasKey(mutedKey))
        {
            if(PlayerPrefs.GetInt(mutedKey) != 1)
            {
               PlayerPrefs.SetInt(mutedKey, 1);
            }
        }
        
        else
        {
            PlayerPrefs.SetInt(mutedKey, 1);
        }
      }

      else
      {
        AudioListener.volume = 1;
        muted = false;
        muteBtn.SetActive(true);
        unMuteBtn.SetActive(false);
        
        // Save muted preference as unmuted (0)
        if(PlayerPrefs.HasKey(mutedKey))
        {
            if(PlayerPrefs.GetInt(mutedKey) != 0)
            {
               PlayerPrefs.SetInt(mutedKey, 0);
            }
        }
        
        else
        {
            PlayerPrefs.SetInt(mutedKey, 0);
        }
      }

      googleAnalytics.LogEvent("In Game", "Clicked Button", "Mute", 0);
    }

}
