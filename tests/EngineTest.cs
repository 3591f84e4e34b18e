using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh engine and profile, with PlayerPrefs and the save file in a
/// temporary folder, and the build list the code assumes.
/// </summary>
public abstract class EngineTest : IDisposable
{
    protected readonly string folder = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));

    protected EngineTest()
    {
        Engine.Reset();
        Application.persistentDataPath = folder;
        SaveData.staUseGameData = new GameDataClass(6);
        TranslationManager.languageDictionary.Clear();
        TranslationManager.languageSet = false;
        RestartLevelScene.sceneReloadIndex = null;
        string[] scenes = new string[66];
        for (int i = 0; i < scenes.Length; i++) scenes[i] = "Level" + i;
        scenes[0] = "Start";
        scenes[1] = "Menu";
        scenes[2] = "EmptyLoadScene";
        scenes[3] = "TrueSyncScene";
        scenes[65] = "CutScene";
        SceneManager.SetBuildList(scenes);
    }

    public void Dispose()
    {
        if (Directory.Exists(folder)) Directory.Delete(folder, true);
    }

    /// <summary>A new object with a component, its Awake run at the next frame.</summary>
    protected static T Make<T>(string name = null, GameObject parent = null) where T : Component
    {
        GameObject go = new GameObject(name ?? typeof(T).Name);
        if (parent != null) go.transform.SetParent(parent.transform);
        return go.AddComponent<T>();
    }

    protected static Text MakeText(string name = "Text", GameObject parent = null) { return Make<Text>(name, parent); }

    protected static void Language(string language = "English")
    {
        TranslationManager.currentLanguage = language;
        TranslationManager.LoadCurrentLanguage();
    }

    protected static void Press(string button) { Input.SetButton(button, true); Engine.Frame(); Input.SetButton(button, false); }
    protected static void Press(KeyCode key) { Input.SetKey(key, true); Engine.Frame(); Input.SetKey(key, false); }
}
