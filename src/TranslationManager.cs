/*
 * Picks the game's language, loads its table and pushes it to the Translate components, and the
 * object survives scene loads. A negative saved Options.language means no language has been chosen
 * yet, so the system language is tried against the files under Resources/Language, with English as
 * the fallback. Otherwise the saved number is used as an index into languageStringToNr.
 */
using System.Collections.Generic;
using UnityEngine;

public class TranslationManager : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        DontDestroyOnLoad(this);

        Debug.Log("jezyk" + Application.systemLanguage);
        CurrentLanguage();
        SetCurrentLanguage();

    }

    public void CurrentLanguage()
    {
        //first level
        if (SaveData.staUseGameData.Options.language < 0)
        {
            currentLanguage = Application.systemLanguage.ToString();
            currentlanguageTextFile = (TextAsset)Resources.Load("Language/" + currentLanguage, typeof(TextAsset));
            if (currentlanguageTextFile == null)
            {
                //sprawdzics ci czy gra ma takie tlumaczenie,
                //jak nie + to nie mam takiego problemu
                currentLanguage = "English";
                SaveData.staUseGameData.Options.language = 0;
            }
            else
            {
                // A system language that has a file but is missing from languageStringToNr saves
                // -1, so detection runs again on the next start.
                SaveData.staUseGameData.Options.language = System.Array.IndexOf(languageStringToNr, currentLanguage);
            }
        }
        else
        {
            currentLanguage = languageStringToNr[SaveData.staUseGameData.Options.language];
            currentlanguageTextFile = (TextAsset)Resources.Load("Language/" + currentLanguage, typeof(TextAsset));
        }
    }
  
    public static void LoadCurrentLanguage()
    {
        // Reloads the file from currentLanguage each time, because the field is still null after
        // the English fallback.
        currentlanguageTextFile = (TextAsset)Resources.Load("Language/" + currentLanguage, typeof(TextAsset));

        string[] lineBreaks = { "\r", "\n" };
        // Each line holds a key, a tab or "=", and then the text, where a literal \n becomes a
        // line break; lines that split into anything other than two parts are skipped.
        string[] lines = currentlanguageTextFile.text.Split(lineBreaks, System.StringSplitOptions.RemoveEmptyEntries);

        languageDictionary.Clear();

        for (int i = 0; i < lines.Length; i++)
        {
            string[] separators = { "\t", "=" };
            string[] parts = lines[i].Split(separators, System.StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length > 1 && !string.IsNullOrEmpty(@"\n"))
            {
                parts[1] = parts[1].Replace(@"\n", System.Environment.NewLine);
            }

            if (parts.Length == 2)
            {
                // Add throws on a repeated key, so each key may appear only once per file.
                languageDictionary.Add(parts[0].Trim(), parts[1].Trim());
            }
        }

        languageSet = true;
    }

    public static void SetCurrentLanguage()
    {
        LoadCurrentLanguage();

        // Only active Translate objects are found; inactive ones update in their own OnEnable.
        Translate[] transLate = FindObjectsOfType<Translate>();
        foreach (Translate item in transLate)
        {
            item.UpdateLocal();
        }
    }

    [HideInInspector]
    public static bool languageSet = false;

    public static Dictionary<string, string> languageDictionary = new Dictionary<string, string>();

    public static string currentLanguage;

    static TextAsset currentlanguageTextFile;

    public static string[] languageStringToNr = { "English", "Polish", "Russian" };


}
