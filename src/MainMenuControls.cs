/*
 * Drives the main menu as a state machine keyed by the integer id. Each button handler shows its
 * panel and records a state number in id. Escape, run when the Escape key is released in Update,
 * switches on id to close that panel and restore the previous state. Most top-level handlers
 * toggle the same fixed set of main-menu objects (fox, exit, play, credits, multiplayer, options,
 * options-button and treasure-room buttons), and the matching Escape case toggles that set again,
 * so opens and closes must stay paired or the main menu's visibility inverts. The chosen land
 * index lives in activeLand, persisted in PlayerPrefs under activeLand, and mode flags for later
 * scenes go to SaveData.staUseGameData.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenuControls : MonoBehaviour
{
    /// <summary>
    /// Current menu state read by Escape: 0 main menu, 1 land choice, 2 level choice, 3
    /// customization, 4 local multiplayer, 5 mode select, 6 to 10 mode sub-panels, 11 setlist
    /// levels, 12 credits, 13 exit panel, 14 options, 15 online rooms, 16 online player menu.
    /// Public, so other components such as MultiPlayerModeSelection write it directly.
    /// </summary>
    public int id;

    public GameObject chooseLand;

    /// <summary>
    /// One level-choice panel per land, indexed by the land id passed to LandButton.
    /// </summary>
    public GameObject[] chooseLevel;

    /// <summary>
    /// Background objects indexed by land id, parallel to landBgSprite and landRibbonSprite;
    /// ChangeBackground indexes all three with the same value, so each needs an entry for every
    /// land.
    /// </summary>
    public GameObject[] background;
    /// <summary>
    /// Index of the selected land; Escape case 2 uses it to find the level panel that LandButton
    /// opened.
    /// </summary>
    int activeLand;

    public Sprite[] landBgSprite;
    public Sprite[] landRibbonSprite;

    public Image landBgRender;
    public Image ribbonRender;

    public GameObject playButt;
    public GameObject credButt;
    public GameObject optionsButt;
    public GameObject multiButt;
    public GameObject multiOnlineButt;

    public GameObject creditsMenu;
    public GameObject exitPanel;
    public GameObject exitButton;
    [Header("Customization Menu")]

    public GameObject customizationMenu;
    public Image customizationBgRenderer;
    public Image customizationRibbonRenderer;

    public GameObject multiPlayerMenu;
    public GameObject selectModeMenu;

    public GameObject versusProgressSelectStartLvl;
    public GameObject coopProgressSelectStartLvl;

    public GameObject versusSetlistEndlesMenu;
    public GameObject normalsetlistMenu;
    public GameObject normalprogressMenu;

    public GameObject REALoptionsMenu;
    public GameObject REALoptionsButton;

    public GameObject treasureRoomButton;

    /// <summary>
    /// Escape case 11 hides entries 0 to 3, so this needs at least four elements.
    /// </summary>
    public GameObject[] setlistLevelsNormal;
    public GameObject landsSelectionButtonsNormal;

    public GameObject mainMenuFox;
    [Header("Multi Online Menu")]
    public GameObject multiOnlineScript;
    public GameObject multiOnlineRoomMenu;
    public GameObject multiOnlinePlayerMenu;
    public GameObject textConnStat;

    void Start()
    {
        // PlayerPrefs.GetInt returns 0 when the key was never saved, so a first run starts on land
        // 0.
        activeLand = PlayerPrefs.GetInt("activeLand");
        
        ChangeBackground(PlayerPrefs.GetInt("activeLand"));

        // Writes 1 under the key Level5 on every start.
        PlayerPrefs.SetInt("Level" + 5, 1);
        // On mobile the multiplayer button is made inert and invisible by disabling its Button and
        // Image and hiding its first child, while its GameObject stays active, so the active
        // toggles elsewhere still flip it in step with the other buttons.
        if (Application.isMobilePlatform)
        {
            multiButt.GetComponent<Button>().enabled = false;
            multiButt.GetComponent<Image>().enabled = false;
            multiButt.transform.GetChild(0).gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// Enters state 14: toggles the main-menu set off and forces the options panel on; Escape case
    /// 14 toggles the same set and the panel back.
    /// </summary>
    public void OptionsButtonVoid()
    {
        id = 14;
        mainMenuFox.active = !mainMenuFox.active;
        exitButton.active = !exitButton.active;
            playButt.active = !playButt.active;
            credButt.active = !credButt.active;
            multiButt.active = !multiButt.active;
            multiOnlineButt.active = !multiOnlineButt.active;
            optionsButt.active = !optionsButt.active;
            REALoptionsMenu.SetActive(true);
        treasureRoomButton.active = !treasureRoomButton.active;
        REALoptionsButton.active = !REALoptionsButton.active;
    }

    /// <summary>
    /// Enters state 3 and opens the customization panel; Escape case 3 closes it and toggles the
    /// main-menu set back.
    /// </summary>
    public void CustomizeButton()
    {
        GetComponent<AudioSource>().Play();
        customizationMenu.SetActive(true);
        // Searches inactive children too, since chooseLand is not activated here; speed 1 undoes
        // the reverse speed Escape case 1 may have left on this animation.
        Animation anim = chooseLand.GetComponentInChildren<Animation>(true);
        anim["TableLandStart"].speed = 1;
        id = 3;
            mainMenuFox.active = !mainMenuFox.active;
        exitButton.active = !exitButton.active;
            playButt.active = !playButt.active;
            credButt.active = !credButt.active;
            multiButt.active = !multiButt.active;
            multiOnlineButt.active = !multiOnlineButt.active;
            optionsButt.active = !optionsButt.active;
        REALoptionsButton.active = !REALoptionsButton.active;
        treasureRoomButton.active = !treasureRoomButton.active;
    }

    /// <summary>
    /// Starts offline single-player with modeID 1 and opens the land choice as state 1.
    /// </summary>
    public void PlayButton() //play button 
    {
        // Avoids restarting the click sound when it is already playing.
        if (!GetComponent<AudioSource>().isPlaying)
        {
            GetComponent<AudioSource>().Play();
        }
        SaveData.staUseGameData.networkMode = false;
        SaveData.staUseGameData.singlePlayerMode = true;
        SaveData.staUseGameData.modeID = 1;
        chooseLand.SetActive(true);
        // chooseLand was just activated, so its child Animation is found without searching
        // inactive objects; speed 1 undoes the reverse set by Escape case 1.
        Animation anim = chooseLand.GetComponentInChildren<Animation>();
        anim["TableLandStart"].speed = 1;
        id = 1;
            mainMenuFox.active = !mainMenuFox.active;
        exitButton.active = !exitButton.active;
            playButt.active = !playButt.active;
            credButt.active = !credButt.active;
            multiButt.active = !multiButt.active;
            multiOnlineButt.active = !multiOnlineButt.active;
            optionsButt.active = !optionsButt.active;
        REALoptionsButton.active = !REALoptionsButton.active;
        treasureRoomButton.active = !treasureRoomButton.active;
    }

    /// <summary>
    /// Opens the level panel for LandID as state 2, replacing the land choice. LandID must be a
    /// valid index into chooseLevel and, when it differs from the current land, into the background
    /// and sprite arrays.
    /// </summary>
    public void LandButton(int LandID)
    {
        // Only a changed land rewrites the background and PlayerPrefs; for example, choosing land
        // 2 while already on 2 goes straight to opening its panel.
        if (activeLand != LandID)
        {
            ChangeBackground(LandID);
            activeLand = LandID;
            PlayerPrefs.SetInt("activeLand", activeLand);
            PlayerPrefs.Save();
        }
        chooseLand.SetActive(false);
        PlaySound();
        chooseLevel[LandID].SetActive(true);

        Animation anim = chooseLevel[LandID].GetComponentInChildren<Animation>();

        anim["TableLandStart"].speed = 1f;

        id = 2;



    }

    /// <summary>
    /// Opens the local multiplayer menu as state 4 with both mode flags off, so SelectModeButton
    /// and Escape case 5 take their offline branches.
    /// </summary>
    public void MultiPlayerButton()
    {
        SaveData.staUseGameData.networkMode = false;
        SaveData.staUseGameData.singlePlayerMode = false;

        GetComponent<AudioSource>().Play();
        multiPlayerMenu.SetActive(true);

        id = 4;

        exitButton.active = !exitButton.active;
            mainMenuFox.active = !mainMenuFox.active;
            playButt.active = !playButt.active;
            credButt.active = !credButt.active;
            multiButt.active = !multiButt.active;
            multiOnlineButt.active = !multiOnlineButt.active;
            optionsButt.active = !optionsButt.active;
        REALoptionsButton.active = !REALoptionsButton.active;
        treasureRoomButton.active = !treasureRoomButton.active;

    }

    public void PlaySound()
    {
        GetComponent<AudioSource>().Play();
    }

    /// <summary>
    /// Deactivates every background and then activates the one at bg, so only it stays active; the
    /// same index picks the land and ribbon sprites.
    /// </summary>
    public void ChangeBackground(int bg)
    {
        
        for (int i = 0; i < background.Length; i++)
        {
            background[i].SetActive(false);
        }

        background[bg].SetActive(true);

        landBgRender.sprite = landBgSprite[bg];
        ribbonRender.sprite = landRibbonSprite[bg];

    }



    /// <summary>
    /// Opens mode select as state 5; Escape case 5 returns online to the rooms, offline to the
    /// local multiplayer menu.
    /// </summary>
    public void SelectModeButton()
    {
        if (SaveData.staUseGameData.networkMode)
        {
            selectModeMenu.SetActive(true);
            multiOnlineRoomMenu.SetActive(false);
            id = 5;
        }
        else
        {
            selectModeMenu.SetActive(true);
            multiPlayerMenu.SetActive(false);
            id = 5;
        }
    }

    /// <summary>
    /// Enters state 12; Escape case 12 hides the credits and toggles the main-menu set back.
    /// </summary>
    public void CreditsButton()
    {
        id = 12;
        PlaySound();
        creditsMenu.SetActive(true);

        exitButton.active = !exitButton.active;
        mainMenuFox.active = !mainMenuFox.active;
        playButt.active = !playButt.active;
        credButt.active = !credButt.active;
        multiButt.active = !multiButt.active;
        multiOnlineButt.active = !multiOnlineButt.active;
        optionsButt.active = !optionsButt.active;
        REALoptionsButton.active = !REALoptionsButton.active;
        treasureRoomButton.active = !treasureRoomButton.active;
    }

    public void LoadSceneByIndex(int buildindex)
    {
        SceneManager.LoadScene(buildindex);
    }

    /// <summary>
    /// Enters state 15 with networkMode on, activating the room menu, the online script object and
    /// the connection status text; Escape case 15 deactivates these and disconnects from Photon.
    /// </summary>
    public void MultiOnlineButton()
    {
        SaveData.staUseGameData.networkMode = true;
        SaveData.staUseGameData.singlePlayerMode = false;
        GetComponent<AudioSource>().Play();
        multiOnlineRoomMenu.SetActive(true);
        multiOnlineScript.SetActive(true);
        textConnStat.SetActive(true);
        id = 15;
        exitButton.active = !exitButton.active;
        mainMenuFox.active = !mainMenuFox.active;
        playButt.active = !playButt.active;
        credButt.active = !credButt.active;
        multiButt.active = !multiButt.active;
        multiOnlineButt.active = !multiOnlineButt.active;
        optionsButt.active = !optionsButt.active;
        REALoptionsButton.active = !REALoptionsButton.active;
        treasureRoomButton.active = !treasureRoomButton.active;
    }

    
    /// <summary>
    /// Opens the player menu as state 16 over the room menu, which stays visible here.
    /// </summary>
    public void MultiOnlineCreateButton() 
	{
        GetComponent<AudioSource>().Play();
        multiOnlinePlayerMenu.SetActive(true);
        id = 16;
    }

    public void MultiOnlineJoinButton() 
	{
        // Joining goes ahead only when PhotonNetworkManager.startRoomName has been set; otherwise
        // the click does nothing, not even the sound.
        if (PhotonNetworkManager.startRoomName != null) 
        {
            GetComponent<AudioSource>().Play();

            multiOnlinePlayerMenu.SetActive(true);

            id = 16;

            // Toggled rather than set: coming from state 15, where MultiOnlineButton turned it on,
            // this hides it while the player menu shows.
            multiOnlineRoomMenu.active = !multiOnlineRoomMenu.active;
        }
    }

    /// <summary>
    /// Returns from state 16 to the room list as state 15 without going through Escape; unlike
    /// Escape case 16 it makes no Photon call.
    /// </summary>
    public void LeaveRoomPlayerNotEscBtn()
    {
        multiOnlineRoomMenu.SetActive(true);
        multiOnlinePlayerMenu.SetActive(false);
        id = 15;
    }

    /// <summary>
    /// Steps back one level from the state in id; every case except 16 writes the new state. Values
    /// with no case do nothing.
    /// </summary>
    public void Escape()
    {
        switch (id)
        {
            // From the main menu, Escape opens the exit confirmation as state 13 by toggling the
            // main-menu set off and the exit panel on; case 13 reverses exactly these toggles.
            case 0:
                    id = 13;
                    mainMenuFox.active = !mainMenuFox.active;
                    exitButton.active = !exitButton.active;
                    playButt.active = !playButt.active;
                    credButt.active = !credButt.active;
                    multiButt.active = !multiButt.active;
                    multiOnlineButt.active = !multiOnlineButt.active;
                    optionsButt.active = !optionsButt.active;
                    exitPanel.active = !exitPanel.active;
                REALoptionsButton.active = !REALoptionsButton.active;
                treasureRoomButton.active = !treasureRoomButton.active;
                break;
            case 1:
                // Plays the table animation backwards before hiding the land choice; PlayButton
                // and CustomizeButton restore speed 1 later.
                Animation landAnim = chooseLand.GetComponentInChildren<Animation>();
                landAnim["TableLandStart"].speed = -1;
                landAnim.Play();
                chooseLand.SetActive(false);
                // From 1 this gives 0, the main menu.
                id -= 1;
                mainMenuFox.active = !mainMenuFox.active;
                exitButton.active = !exitButton.active;
                playButt.active = !playButt.active;
                credButt.active = !credButt.active;
                multiButt.active = !multiButt.active;
                multiOnlineButt.active = !multiOnlineButt.active;
                optionsButt.active = !optionsButt.active;
                REALoptionsButton.active = !REALoptionsButton.active;
                treasureRoomButton.active = !treasureRoomButton.active;
                break;
            case 2:
                // activeLand equals the LandID last passed to LandButton, so this finds the panel
                // it opened.
                Animation levelAnim = chooseLevel[activeLand].GetComponentInChildren<Animation>();
                levelAnim["TableLandStart"].speed = -1;
                levelAnim.Play();
                chooseLevel[activeLand].SetActive(false);
                chooseLand.SetActive(true);
                // From 2 this gives 1, back to the land choice, with the main-menu set still
                // hidden.
                id -= 1;
                break;
            case 3:
                customizationMenu.SetActive(false);
                id = 0;
                exitButton.active = !exitButton.active;
                mainMenuFox.active = !mainMenuFox.active;
                playButt.active = !playButt.active;
                credButt.active = !credButt.active;
                multiButt.active = !multiButt.active;
                multiOnlineButt.active = !multiOnlineButt.active;
                optionsButt.active = !optionsButt.active;
                REALoptionsButton.active = !REALoptionsButton.active;
                treasureRoomButton.active = !treasureRoomButton.active;
                break;
            case 4:
                multiPlayerMenu.SetActive(false);
                id = 0;
                exitButton.active = !exitButton.active;
            mainMenuFox.active = !mainMenuFox.active;
            playButt.active = !playButt.active;
            credButt.active = !credButt.active;
            multiButt.active = !multiButt.active;
            multiOnlineButt.active = !multiOnlineButt.active;
            optionsButt.active = !optionsButt.active;
                REALoptionsButton.active = !REALoptionsButton.active;
                treasureRoomButton.active = !treasureRoomButton.active;
                break;
            // Returns to whichever menu opened mode select, using the same networkMode flag
            // SelectModeButton checked.
            case 5:
                    if (SaveData.staUseGameData.networkMode)
                    {
                        selectModeMenu.SetActive(false);
                        multiOnlineRoomMenu.SetActive(true);
                        id = 15;
                    }
                    else
                    {
                        selectModeMenu.SetActive(false);
                        multiPlayerMenu.SetActive(true);
                        id = 4;
                    }
                break;
            // Cases 6 to 10 each close one mode sub-panel and return to mode select, state 5.
            case 6:
                versusProgressSelectStartLvl.SetActive(false);
                selectModeMenu.SetActive(true);
                id = 5;
                break;
            case 7:
                coopProgressSelectStartLvl.SetActive(false);
                selectModeMenu.SetActive(true);
                id = 5;
                break;
            case 8:
                versusSetlistEndlesMenu.SetActive(false);
                selectModeMenu.SetActive(true);
                id = 5;
                break;
            case 9:
                normalsetlistMenu.SetActive(false);
                selectModeMenu.SetActive(true);
                id = 5;
                break;
            case 10:
                normalprogressMenu.SetActive(false);
                selectModeMenu.SetActive(true);
                id = 5;
                break;
            // Hides the four setlist level lists and shows the land buttons again, returning to
            // state 9.
            case 11:
                for (int i = 0; i <= 3; i++) 
                { 
                    setlistLevelsNormal[i].SetActive(false);
                }
                landsSelectionButtonsNormal.SetActive(true);
                id = 9;
                break;
            case 12:
                creditsMenu.SetActive(false);
                exitButton.active = !exitButton.active;
                    mainMenuFox.active = !mainMenuFox.active;
                    playButt.active = !playButt.active;
                    credButt.active = !credButt.active;
                    multiButt.active = !multiButt.active;
                    multiOnlineButt.active = !multiOnlineButt.active;
                    optionsButt.active = !optionsButt.active;
                REALoptionsButton.active = !REALoptionsButton.active;
                treasureRoomButton.active = !treasureRoomButton.active;
                id = 0;
                break;
            case 13:
                id = 0;
                mainMenuFox.active = !mainMenuFox.active;
                exitButton.active = !exitButton.active;
                playButt.active = !playButt.active;
                credButt.active = !credButt.active;
                multiButt.active = !multiButt.active;
                multiOnlineButt.active = !multiOnlineButt.active;
                optionsButt.active = !optionsButt.active;
                exitPanel.active = !exitPanel.active;
                REALoptionsButton.active = !REALoptionsButton.active;
                treasureRoomButton.active = !treasureRoomButton.active;
                break;
            case 14:
                id = 0;
                mainMenuFox.active = !mainMenuFox.active;
                exitButton.active = !exitButton.active;
                playButt.active = !playButt.active;
                credButt.active = !credButt.active;
                multiButt.active = !multiButt.active;
                multiOnlineButt.active = !multiOnlineButt.active;
                optionsButt.active = !optionsButt.active;
                REALoptionsMenu.active = !REALoptionsMenu.active;
                treasureRoomButton.active = !treasureRoomButton.active;
                REALoptionsButton.active = !REALoptionsButton.active;
                break;
            // Leaves online play: hides the room menu, the online script object and status text,
            // disconnects from Photon and toggles the main-menu set back.
            case 15:
            
            multiOnlineRoomMenu.active = !multiOnlineRoomMenu.active;
            multiOnlineScript.SetActive(false);
            textConnStat.SetActive(false);
            PhotonNetwork.Disconnect();
                id = 0;
                exitButton.active = !exitButton.active;
                mainMenuFox.active = !mainMenuFox.active;
                playButt.active = !playButt.active;
                credButt.active = !credButt.active;
                multiButt.active = !multiButt.active;
                multiOnlineButt.active = !multiOnlineButt.active;
                optionsButt.active = !optionsButt.active;
                REALoptionsButton.active = !REALoptionsButton.active;
                treasureRoomButton.active = !treasureRoomButton.active;
                break;
            // Asks Photon to leave the room; id is not changed in this case.
            case 16:
                PhotonNetwork.LeaveRoom(true);
                break;
        }
    }
    public void setId(int i)
    {
        id = i;
    }

    /// <summary>
    /// Saves the profile before quitting.
    /// </summary>
    public void GameExit()
    {
        SaveData.SaveUseProfile();
        Application.Quit();
    }

    /// <summary>
    /// A key release, not a press, triggers the step back, with the click sound played first.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            PlaySound();
            Escape();
        }
    }
}
