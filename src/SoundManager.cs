/*
 * Plays the game's music and sounds; kept across scenes like GameManager. The music and sound
 * switches are stored settings, on by default.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class SoundManager : MonoBehaviour {

    static protected SoundManager sInstance = null;

    public AudioSource musicSource;
    public AudioSource soundSource;

    /// <summary>
    /// Instance resolves to the copy already found, so a copy made when its scene loads again
    /// destroys itself; the mute line still runs on that copy.
    /// </summary>
    void Awake () {
        DontDestroyOnLoad (gameObject);
        if (this != Instance) {
            Destroy (gameObject);
        }
        musicSource.mute = !IsMusicOn;
    }

    public static SoundManager Instance {
        get {
            // Looked up once and cached; with no SoundManager in the scene it logs and returns
            // null, and is searched for again on the next call.
            if (sInstance == null) {
                sInstance = FindObjectOfType (typeof (SoundManager)) as SoundManager;
                if (sInstance == null) {
                    Debug.Log ("Nothing");
                    return null;
                }
            }
            return sInstance;
        }
    }

    public bool IsMusicOn {
        get { return ObscuredPrefs.GetBool (Strings.PrefsKey_MusicOn, true); }
    }

    public bool IsSoundOn {
        get { return ObscuredPrefs.GetBool (Strings.PrefsKey_SoundOn, true); }
    }

    public void MusicOn (bool on) {
        ObscuredPrefs.SetBool (Strings.PrefsKey_MusicOn, on);
        musicSource.mute = !on;
    }

    /// <summary>
    /// Only stored: PlaySound reads the setting on every call, so the switch applies from the next
    /// sound.
    /// </summary>
    public void SoundOn (bool on) {
        ObscuredPrefs.SetBool (Strings.PrefsKey_SoundOn, on);
    }

    public void PlaySound (AudioClip clip) {
        if (!IsSoundOn) {
            return;
        }
        soundSource.clip = clip;
        soundSource.Play ();
    }
}
