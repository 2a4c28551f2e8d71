/*
 * Keeps one sound controller alive across scenes, restores a saved mute preference at start, and
 * exposes a static toggle that switches AudioListener volume between 0 and 1 and stores the state
 * in PlayerPrefs.
 */
using UnityEngine;

public class SoundController : MonoBehaviour
{
    public static bool muted; //true means already muted
    public static string mutedKey = "0";

    static SoundController instance;

    void Start()
    {
        // One controller outlives scene loads; the copy that a reloaded scene brings is destroyed
        // before it can replay the stored mute as a toggle.
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;

        DontDestroyOnLoad(transform.gameObject);

        if (PlayerPrefs.HasKey(mutedKey))
        {
            // Only a stored 1 triggers the call, and because muted starts false the toggle lands
            // on muted.
            if (PlayerPrefs.GetInt(mutedKey) == 1)
            {
                MuteAudio();
            }
        }
    }

    /// <summary>
    /// Works as a toggle despite its name: when already muted it unmutes, and each branch writes 1
    /// or 0 only when the stored value differs or is missing.
    /// </summary>
    public static void MuteAudio()
    {
        if (!muted)
        {
            AudioListener.volume = 0;
            muted = true;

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

            if (PlayerPrefs.HasKey(mutedKey))
            {
                if (PlayerPrefs.GetInt(mutedKey) != 0)
                {
                    PlayerPrefs.SetInt(mutedKey, 0);
                }
            }
            else
            {
                PlayerPrefs.SetInt(mutedKey, 0);
            }
        }
    }
}
