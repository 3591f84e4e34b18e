// The scenes that the example plays, built in code as the engine would load them. Art is left
// blank; each object is named and tagged as the scripts look it up.
using UnityEngine;
using UnityEngine.UI;

static partial class Scenes
{
    static T Add<T>(string name, GameObject parent = null) where T : Component
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        return go.AddComponent<T>();
    }

    static Text Label(string name, string key, GameObject parent = null)
    {
        Text text = Add<Text>(name, parent);
        Translate t = text.gameObject.AddComponent<Translate>();
        t.localizationKey = key;
        t.numbers = new float[0];
        return text;
    }

    public static void Start()
    {
        Add<SaveData>("SaveData");
        Add<TranslationManager>("TranslationManager");
        Add<GameDataLoad>("GameDataLoad");
        Add<fpsLock>("fpsLock");
        LoadSceneMy loader = Add<LoadSceneMy>("LoadSceneMy");
        loader.loadSceneName = "Menu";
        loader.timeToLoad = 0.5f;
    }

    public static void Menu()
    {
        BuildMenu();
    }

    public static void EmptyLoad()
    {
        Add<RestartLevelScene>("RestartLevelScene");
    }
}
