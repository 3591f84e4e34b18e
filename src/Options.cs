/*
 * Maps the mobile sound and music toggles to mixer snapshots, with a checked toggle meaning off.
 * Checking a toggle selects the off snapshot and saves the matching flag as false.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class Options : MonoBehaviour
{
    public Toggle soundBtn;
    public Toggle musicBtn;

    public AudioMixerSnapshot musicOn;
    public AudioMixerSnapshot musicOff;

    public AudioMixerSnapshot soundOn;
    public AudioMixerSnapshot soundOff;

    //Ustawianie sliderów przy zapisie
    void Start()
    {
        // On non-mobile platforms the toggles keep their scene state.
        if (!Application.isMobilePlatform)
        {
            return;
        }

        if (SaveData.staUseGameData.Options.soundOn)
        {
            // The display is inverted: a saved soundOn of true shows unchecked. Setting isOn
            // raises the toggle's value-changed event, so a handler wired there runs now.
            soundBtn.isOn = false;
        }
        else
        {
            soundBtn.isOn = true;
        }

        if (SaveData.staUseGameData.Options.musicOn)
        {
            musicBtn.isOn = false;
        }
        else
        {
            musicBtn.isOn = true;
        }
    }

    public void SoundOnOff(bool OnOff)
    {
        // TransitionTo(0) switches snapshots instantly.
        if (OnOff) { soundOff.TransitionTo(0); } else { soundOn.TransitionTo(0); }
        SaveData.staUseGameData.Options.soundOn = !OnOff;
    }

    public void MusicOnOff(bool OnOff)
    {
        if (OnOff) { musicOff.TransitionTo(0); } else { musicOn.TransitionTo(0); }
        SaveData.staUseGameData.Options.musicOn = !OnOff;
    }
}
