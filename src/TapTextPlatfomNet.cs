/*
 * Sets the start prompt once in Awake from the translation dictionary. The master gets
 * "startwhen"; other players get "tapto" on mobile and "pressany" elsewhere.
 */
using UnityEngine;
using UnityEngine.UI;

public class TapTextPlatfomNet : Photon.MonoBehaviour {


    void Awake()
    {
        if (PhotonNetwork.isMasterClient)
        {
            GetComponent<Text>().text = TranslationManager.languageDictionary["startwhen"];
        }
        else
        {
            if (Application.isMobilePlatform)
            {
                GetComponent<Text>().text = TranslationManager.languageDictionary["tapto"];
            }
            else
            {
                GetComponent<Text>().text = TranslationManager.languageDictionary["pressany"];
            }
        }
    }
}
