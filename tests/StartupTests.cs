/*
 * Checks what the first scene does on its first frame and after its load delay, and how the
 * language is chosen when none is saved. The first test saves a profile, replaces it in memory,
 * then builds the startup objects and expects them to load it, translate, set the frame rate and
 * move on to the menu.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class StartupTests : EngineTest
{
    [Fact]
    public void FirstSceneLoadsProfileLanguageAndMenu()
    {
        SaveData.staUseGameData.money = 42;
        SaveData.staUseGameData.Options.language = 1;
        // The saved profile has money 42 and language 1; the in-memory one is then blank, so 42
        // can only come from the load.
        SaveData.SaveUseProfile();
        SaveData.staUseGameData = new GameDataClass(6);

        Make<SaveData>("Save");
        Make<TranslationManager>("Translation");
        Make<GameDataLoad>("Data");
        Make<fpsLock>("Fps");
        LoadSceneMy loader = Make<LoadSceneMy>("Loader");
        loader.loadSceneName = "Menu";
        loader.timeToLoad = 0.5f;
        Translate title = Make<Translate>("Title");
        title.gameObject.AddComponent<Text>();
        title.localizationKey = "play";
        title.numbers = new float[0];

        Engine.Frame();
        Assert.Equal(42, SaveData.staUseGameData.money);
        Assert.Equal("Graj", title.GetComponent<Text>().text);
        // The first frame also sets Level2 to 1 in PlayerPrefs and the target frame rate to 80.
        Assert.Equal(1, PlayerPrefs.GetInt("Level2"));
        Assert.Equal(80, Application.targetFrameRate);

        Engine.Seconds(0.6f);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        // SaveData and TranslationManager survive the scene change; GameDataLoad does not.
        Assert.NotNull(Object.FindObjectOfType<SaveData>());
        Assert.NotNull(Object.FindObjectOfType<TranslationManager>());
        Assert.Null(Object.FindObjectOfType<GameDataLoad>());
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void UnknownSystemLanguageFallsBackToEnglish()
    {
        // -1 means no saved language, so the system language decides; German falls back to
        // English, stored as index 0.
        SaveData.staUseGameData.Options.language = -1;
        Application.systemLanguage = SystemLanguage.German;
        Make<TranslationManager>();
        Engine.Frame();
        Assert.Equal("English", TranslationManager.currentLanguage);
        Assert.Equal(0, SaveData.staUseGameData.Options.language);
        Assert.Equal("Press any key", TranslationManager.languageDictionary["pressany"]);
    }
}
