/*
 * Fills 19 stat labels, for i from 0 to 18, each with its translated description, a line break and
 * the saved value.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatCanvasScript : MonoBehaviour {

    public Text[] text;
    public string[] desc;

    void UpdateStats () {
        for(int i = 0; i<= 18; i++) {
            text[i].text = TranslationManager.languageDictionary[desc[i]] + "\r\n" + SaveData.staUseGameData.achiws.stats[i] + "";
        }
	}

    void Start() {
        UpdateStats();
    }
}
