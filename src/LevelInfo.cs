/*
 * Shows a level info panel on start and keeps the player disabled until any key is pressed. It
 * then removes the panel and clears input so the same press does not reach gameplay. Finally it
 * restores the mobile controls on Android and re-enables the toxic wave and the player.
 */
using UnityEngine;

public class LevelInfo : MonoBehaviour {

    public GameObject MobileUI;
    public ToxicWave toxicWaveScript;

	public void PauseMenuOn()
    {
        //Tworzenie panelu pauzy
        this.gameObject.SetActive(true);
    }

    public void PauseMenuOff()
    {
        Destroy(this.gameObject);
    }
	
    void Start()
    {
        PauseMenuOn();
        // Player control stays off until Update sees a key press.
        PlayerManager.instance.enabled = false;
    }

	// Update is called once per frame
	void Update () {
	    if(Input.anyKey)
        {
            PauseMenuOff();
            Input.ResetInputAxes();
            if (Application.platform == RuntimePlatform.Android)
            {
                // The mobile UI reference is fetched from UIMenuCTRL on the "GAMECTRL" object at
                // this point, replacing any inspector value.
                MobileUI = GameObject.Find("GAMECTRL").GetComponent<UIMenuCTRL>().MobileUI;
                MobileUI.SetActive(true);
            }

            if(toxicWaveScript!=null)
            {
                toxicWaveScript.enabled = true;
            }
            PlayerManager.instance.enabled = true;
        }
	}
}
