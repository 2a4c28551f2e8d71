/*
 * Runs the title menu. Update polls every frame: it starts a Google Play Games sign-in when needed
 * and mirrors the sign-in state into labels and into the leaderboard and achievements buttons. The
 * public methods serve as UI button handlers for the scene change, panels, paging and mute. Start
 * must run before most handlers, because it looks up the analytics component they log through. A
 * sign-in callback sets attemptedLogin, so a failed attempt is not retried until LoginLogout
 * clears that flag.
 */
using UnityEngine;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/*
* This class implements the title menu.
*/
public class Menu : MonoBehaviour {
	/// <summary>
	/// Set after every sign-in callback, success or not, and it stops Update from starting another
	/// attempt automatically.
	/// </summary>
	private bool attemptedLogin = false;

	/// <summary>
	/// True while a sign-in request is pending; Update returns early, so labels, buttons and Escape
	/// are not refreshed until the callback runs.
	/// </summary>
	private bool mWaitingForAuth = false;
	/// <summary>
	/// Becomes true once a non-empty token was read, so later successful sign-ins skip reading it.
	/// </summary>
	private bool dumpedToken = false;
	public Text loginText;
	public Button leaderboardButton;
	public Button achievementsButton;
	public Text loginLogoutButton;
	public Text loginLogoutButtonDupe;

	public GameObject gpsPanel;
	/// <summary>
	/// Tracks whether gpsPanel is shown, so Escape closes that panel instead of quitting.
	/// </summary>
	private bool gpsPanelActive;

	public GameObject instructionsPanel;
	public GameObject instructionsPanel1;
	public GameObject instructionsPanel2;
	public GameObject instructionsPanel3;
	public GameObject instructionsPanel4;
	public GameObject instructionsPanel5;
	/// <summary>
	/// One-based page of the instructions sequence, kept within 1 to 5 by the paging buttons hiding
	/// at either end.
	/// </summary>
	private int currentInstructionsPanel;
	
	public GameObject nextInstructionsPanelBtn;
	public GameObject previousInstructionsPanelBtn;
	
	public GameObject muteBtn;
	public GameObject unMuteBtn;
	private bool muted = false;
	private string mutedKey = "mutekey";

	private GoogleAnalyticsV4 googleAnalytics;

	void Start() {
		PlayGamesPlatform.Activate();
		gpsPanelActive = false;

		if (Social.localUser.authenticated) {
			loginText.text = "Welcome " + Social.localUser.userName;
		}

		currentInstructionsPanel = 1;
		
		// GameObject.Find returns null when no object is named GAv4, and GetComponent then throws,
		// leaving the analytics field unset for later handlers.
		googleAnalytics = GameObject.Find("GAv4").GetComponent(typeof(GoogleAnalyticsV4)) as GoogleAnalyticsV4;

		// muted is forced false so MuteAudio takes its muting branch; with true it would unmute
		// instead. This restore also logs a "Mute" analytics event.
		if (PlayerPrefs.HasKey(mutedKey) && PlayerPrefs.GetInt(mutedKey) == 1) {
			muted = false;
			MuteAudio();
		}
		
        googleAnalytics.LogScreen("Main Menu");
	}

	void Update() {
		if (mWaitingForAuth) {
            return;
        }
        
		// Starts at most one request; attemptedLogin is only cleared again by LoginLogout.
		if (!Social.localUser.authenticated && !attemptedLogin) {
            mWaitingForAuth = true;
            loginText.text = "Logging in...";
            Social.localUser.Authenticate((bool success) => {
                // Cleared first so the next Update resumes refreshing the UI whatever the outcome.
                mWaitingForAuth = false;
                if (success) {
                    loginText.text = "Welcome " + Social.localUser.userName;
              		if (!dumpedToken) {
                      string access_token = GooglePlayGames.PlayGamesPlatform.Instance.GetToken();
                      Debug.Log("AccessToken received");
                      dumpedToken = (access_token != null && access_token.Length > 0) ;
                    } 
                } else {
                    loginText.text = "Login failed. Check your network connection.";
                }
                attemptedLogin = true;
            });
         }
         
         // Refreshed every frame, so the labels follow sign-outs and sign-ins without extra calls.
         if (Social.localUser.authenticated) {
	         	loginLogoutButton.text = "LOG OUT";
	         	loginLogoutButtonDupe.text = "LOG OUT";
         } else {
	         	loginLogoutButton.text = "LOG IN";
	         	loginLogoutButtonDupe.text = "LOG IN";
         }
         
        // On Android the back button arrives as Escape, so back closes the GPS panel first and
        // quits only from the bare menu.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (gpsPanelActive) {
				gpsPanel.SetActive(false);
				gpsPanelActive = false;
			} else {
	            Application.Quit();
            }
        }
        
        if (Social.localUser.authenticated) {
	        leaderboardButton.interactable = true;
	        achievementsButton.interactable = true;
        } else {
         	leaderboardButton.interactable = false;
	        achievementsButton.interactable = false;
        }
	}

	public void StartGame() {
		SceneManager.LoadScene("Main", LoadSceneMode.Single);
	}

	public void ShowLeaderboard() {
		Social.ShowLeaderboardUI();
		googleAnalytics.LogEvent("Menu", "Clicked Button", "Show Leaderboard", 0);
	}

	public void ShowAchievements() {
		Social.ShowAchievementsUI();
		googleAnalytics.LogEvent("Menu", "Clicked Button", "Show Achievements", 0);
	}
	
	public void GPSPanel() {
		gpsPanel.SetActive(true);
		gpsPanelActive = true;
	}
	
	public void GPSPanelBack() {
		gpsPanel.SetActive(false);
		gpsPanelActive = false;
	}
	
	public void LoginLogout() {
		// The cast relies on Start having activated PlayGamesPlatform. Signing out leaves
		// attemptedLogin true, so no automatic sign-in follows; when signed out, clearing it makes
		// the next Update start sign-in.
		if (Social.localUser.authenticated) {
             ((GooglePlayGames.PlayGamesPlatform)Social.Active).SignOut();
             loginText.text = "Logged out";
         } else {
             attemptedLogin = false;
         }
	}
	
	public void InstructionsPanel() {
		instructionsPanel.SetActive(true);
		googleAnalytics.LogScreen("Instructions Panel");
	}
	
	public void InstructionsPanelBack() {
		instructionsPanel.SetActive(false);
		googleAnalytics.LogScreen("Main Menu");
	}
	
	/// <summary>
	/// Swaps the visible page and then advances the index. For example, from page 4 it shows page
	/// 5, the index becomes 5, and the next button is hidden.
	/// </summary>
	public void NextInstructionsPanel() {
		if (currentInstructionsPanel == 1) {
			instructionsPanel1.SetActive(false);
			instructionsPanel2.SetActive(true);
			googleAnalytics.LogScreen("Instructions Panel - 2");
		} else if (currentInstructionsPanel == 2) {
			instructionsPanel2.SetActive(false);
			instructionsPanel3.SetActive(true);
			googleAnalytics.LogScreen("Instructions Panel - 3");
		} else if (currentInstructionsPanel == 3) {
			instructionsPanel3.SetActive(false);
			instructionsPanel4.SetActive(true);
			googleAnalytics.LogScreen("Instructions Panel - 4");
		} else if (currentInstructionsPanel == 4) {
			instructionsPanel4.SetActive(false);
			instructionsPanel5.SetActive(true);
			googleAnalytics.LogScreen("Instructions Panel - 5");
		}
		currentInstructionsPanel++;
		
		if (currentInstructionsPanel == 5) {
			nextInstructionsPanelBtn.SetActive(false);
		}
		if (currentInstructionsPanel > 1) {
			previousInstructionsPanelBtn.SetActive(true);
		}
	}
	
	/// <summary>
	/// Mirror of NextInstructionsPanel: from page 2 it shows page 1, the index becomes 1, and the
	/// previous button is hidden.
	/// </summary>
	public void PreviousInstructionsPanel() {
		if (currentInstructionsPanel == 2) {
			instructionsPanel2.SetActive(false);
			instructionsPanel1.SetActive(true);
			googleAnalytics.LogScreen("Instructions Panel - 1");
		} else if (currentInstructionsPanel == 3) {
			instructionsPanel3.SetActive(false);
			instructionsPanel2.SetActive(true);
			googleAnalytics.LogScreen("Instructions Panel - 2");
		} else if (currentInstructionsPanel == 4) {
			instructionsPanel4.SetActive(false);
			instructionsPanel3.SetActive(true);
			googleAnalytics.LogScreen("Instructions Panel - 3");
		} else if (currentInstructionsPanel == 5) {
			instructionsPanel5.SetActive(false);
			instructionsPanel4.SetActive(true);
			googleAnalytics.LogScreen("Instructions Panel - 4");
		}
		currentInstructionsPanel--;
		
		if (currentInstructionsPanel == 1) {
			previousInstructionsPanelBtn.SetActive(false);
		}
		if (currentInstructionsPanel < 5) {
			nextInstructionsPanelBtn.SetActive(true);
		}
	}
	
	/// <summary>
	/// Toggles the global listener volume between 0 and 1 and swaps which button shows. It stores 1
	/// or 0 under mutedKey only when the stored value differs, which is what Start reads back.
	/// </summary>
	public void MuteAudio() {
		if (!muted) {
			AudioListener.volume = 0.0f;
			muted = true;
			muteBtn.SetActive(false);
			unMuteBtn.SetActive(true);
			
			if (PlayerPrefs.HasKey(mutedKey)) {
				if (PlayerPrefs.GetInt(mutedKey) != 1) {
					PlayerPrefs.SetInt(mutedKey, 1);
				}
			} else {
				PlayerPrefs.SetInt(mutedKey, 1);
			}
		} else {
			AudioListener.volume = 1.0f;
			muted = false;
			muteBtn.SetActive(true);
			unMuteBtn.SetActive(false);
			
			if (PlayerPrefs.HasKey(mutedKey)) {
				if (PlayerPrefs.GetInt(mutedKey) != 0) {
					PlayerPrefs.SetInt(mutedKey, 0);
				}
			} else {
				PlayerPrefs.SetInt(mutedKey, 0);
			}
		}
		// The same event label is sent for muting and unmuting.
		googleAnalytics.LogEvent("Menu", "Clicked Button", "Mute", 0);
	}
}
