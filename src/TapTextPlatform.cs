/*
 * Fills this Text in Awake with the "tapto" string on mobile platforms and "pressany" elsewhere,
 * both read from TranslationManager.languageDictionary.
 */
using UnityEngine;
using UnityEngine.UI;

public class TapTextPlatform : MonoBehaviour {

	// Use this for initialization
	void Awake () {
        if(Application.isMobilePlatform)
        {
            GetComponent<Text>().text = TranslationManager.languageDictionary["tapto"];
        }
        else
        {
            GetComponent<Text>().text = TranslationManager.languageDictionary["pressany"];
        }
	}
	
}
