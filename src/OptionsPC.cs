/*
 * Runs the settings panel for volume, language, resolution, window mode and the low-graphics flag.
 * Start loads current values into whichever PC or mobile controls are assigned. The public methods
 * are handlers that write changes back to the mixers, to Screen, or to the saved options.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class OptionsPC : MonoBehaviour
{
    public AudioMixer soundMixer;
    public AudioMixer musicMixer;

    public Slider soundSli;
    public Slider musicSli;

    public Dropdown resolDrop;
    public Dropdown langDrop;

    [Header("Opcje dla panelu na mobile")]
    //Sliderki onj ma tego wiecej nizli pc na moblieu
    public Slider mobSoundSli;
    public Slider mobMusicSli;

    public Dropdown mobLangDrop;

    //Dostepne rozdzielczości u gracza
    public Resolution[] resolutionsTab;

    public Toggle lowGraphicsTog;

    public Toggle windowTog;

    //Ustawienie języka
    void Start()
    {
        if (langDrop != null)
        {
            // The dropdown index is the saved language number. ChangeLang uses the same number as
            // its index into languageStringToNr.
            langDrop.value = SaveData.staUseGameData.Options.language;
        }

        if (mobLangDrop != null)
        {
            mobLangDrop.value = SaveData.staUseGameData.Options.language;
        }

        if (soundSli != null)
        {
            float sliderValue;

            // Sliders start from the mixers' exposed parameters, so each slider's range must match
            // the mixer's own units.
            soundMixer.GetFloat("SoundVol", out sliderValue);
            soundSli.value = sliderValue;
            musicMixer.GetFloat("MusicVol", out sliderValue);
            musicSli.value = sliderValue;
        }

        if (mobSoundSli != null)
        {
            // This block also fills mobMusicSli, so it must be assigned whenever mobSoundSli is.
            float sliderValue;

            soundMixer.GetFloat("SoundVol", out sliderValue);
            mobSoundSli.value = sliderValue;
            musicMixer.GetFloat("MusicVol", out sliderValue);
            mobMusicSli.value = sliderValue;
        }

        //Używa się tylko na PC nie robic tego na mobile bo nie ma ich jako feature
        resolutionsTab = Screen.resolutions;
        // Options are appended in the same order as resolutionsTab, so ChangeResolution can index
        // it directly. If several entries match the screen size, the last match is selected.
        int i = 0;
        foreach (Resolution resolution in resolutionsTab)
        {
            resolDrop.options.Add(new Dropdown.OptionData(resolution.ToString()));
            if (resolution.width == Screen.width && resolution.height == Screen.height)
            {
                resolDrop.value = i;
            }
            i++;
        }
        //end res
        windowTog.isOn = !Screen.fullScreen;
    }

    public void SetSoundEffect(float volLevel)
    {
        soundMixer.SetFloat("SoundVol", volLevel);
    }

    public void SetMusicEffect(float volLevel)
    {
        musicMixer.SetFloat("MusicVol", volLevel);
    }
    //Zmiana rozdzielczości mobile bez tego
    public void ChangeResolution(int resNr)
    {
        // Keeps the current fullscreen state.
        Screen.SetResolution(resolutionsTab[resNr].width, resolutionsTab[resNr].height, Screen.fullScreen);
    }

    public void WindowMode(bool state)
    {
        // The toggle means windowed, so its value is inverted.
        Screen.fullScreen = !state;
    }

    //Zmiana Języka używane na PC i mobile
    public void ChangeLang(int langNr)
    {
        SaveData.staUseGameData.Options.language = langNr;
        // The stored number is mapped through languageStringToNr, and the result is then applied.
        TranslationManager.currentLanguage = TranslationManager.languageStringToNr[langNr];
        TranslationManager.SetCurrentLanguage();
    }

    public void LowGraphicsQuality(bool state)
    {
        // The flag is only stored here and is not applied.
        SaveData.staUseGameData.Options.lowGrapQuality = state;
    }
}
