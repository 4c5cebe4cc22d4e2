/*
 * Holds handlers for menu buttons: scene loading, sounds played on a separate object, PlayerPrefs
 * flags and counters, mute toggles on three exposed AudioMixer parameters, and opening a web page.
 * Flags are stored as the presence of a key rather than its value. Counters change only keys that
 * already exist.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

public class ButtonMethodsMainMenu : MonoBehaviour
{
    public GameObject tempSoundPlayer;
    public AudioMixer mixer;
    public float seNormalLevel, bgmNormalLevel;

    public void GoToScene(string name)
    {
        SceneManager.LoadScene(name);
    }

    /// <summary>
    /// Play sound that durates longer than method after which it calls.
    /// </summary>
    public void PlayPersistantSound(AudioClip clip)
    {
        // The clip plays on a new copy of tempSoundPlayer rather than on this object.
        AudioSource src = Instantiate(tempSoundPlayer).GetComponent<AudioSource>();
        src.clip = clip;
        src.Play();
    }

    /// <summary>
    /// if prefName not set, toggles PlayerPref of type Int. False if not set, true if set.
    /// </summary>
    public void TogglePref(string prefName)
    {
        // The key's presence is the flag; this method never reads its stored value.
        if (PlayerPrefs.HasKey(prefName))
        {
            PlayerPrefs.DeleteKey(prefName);
            return;
        }
        PlayerPrefs.SetInt(prefName, 0);
        return;
    }
    /// <summary>
    /// Decreases PlayerPref property by int number
    /// </summary>
    /// <param name="ev">Event text in btnActs</param>
    public void DecrementPrefInt(string ev)
    {
        // ev has the form "key,amount", e.g. "Lives,2" takes 2 from Lives. An unset key stays
        // unset.
        string[] args = ev.Split(',');
        if (PlayerPrefs.HasKey(args[0]))
        {
            PlayerPrefs.SetInt(args[0], PlayerPrefs.GetInt(args[0]) - int.Parse(args[1]));
        }
    }

    public void IncrementPrefInt(string ev)
    {
        string[] args = ev.Split(',');
        if (PlayerPrefs.HasKey(args[0]))
        {
            PlayerPrefs.SetInt(args[0], PlayerPrefs.GetInt(args[0]) + int.Parse(args[1]));
        }
    }


    public void ToggleMute()
    {
        float mixerVol;
        mixer.GetFloat("MasterVolume", out mixerVol);
        // A volume below -1 dB counts as muted and returns to 0 dB; anything at or above -1 dB
        // drops to -80 dB.
        mixer.SetFloat("MasterVolume", mixerVol < -1f ? 0f : -80f);
    }

    public void SetMute(bool to)
    {
        mixer.SetFloat("MasterVolume", to ? -80f : 0f);
    }

    public void ToggleMuteBGM()
    {
        float mixerVol;
        mixer.GetFloat("BackgroundMusic", out mixerVol);
        // Any level below bgmNormalLevel counts as muted and restores the normal level; at or
        // above that level the music drops to -80 dB.
        mixer.SetFloat("BackgroundMusic", mixerVol < bgmNormalLevel ? bgmNormalLevel : -80f);
    }

    public void SetMuteBGM(bool to)
    {
        mixer.SetFloat("BackgroundMusic", to ? -80f : bgmNormalLevel);
    }

    public void ToggleMuteSE()
    {
        float mixerVol;
        mixer.GetFloat("InGameSounds", out mixerVol);
        // Same rule as the music toggle, measured against seNormalLevel.
        mixer.SetFloat("InGameSounds", mixerVol < seNormalLevel ? seNormalLevel : -80f);
    }
    
    public void SetMuteSE(bool to)
    {
        mixer.SetFloat("InGameSounds", to ? -80f : seNormalLevel);
    }

    public void OpenWebPage(string url)
    {
        Application.OpenURL(url);
    }
}
