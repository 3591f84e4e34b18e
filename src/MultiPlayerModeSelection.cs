/*
 * Holds the multiplayer setup choices (mode, level selection, game style and win length), shows
 * each through TranslationManager.languageDictionary, and on confirm saves them to
 * SaveData.staUseGameData before dispatching on the combination. SelectionSwitch picks the offline
 * or online table from networkMode, and each table maps the 2×3×2 combinations to a handler.
 * Random handlers choose a scene index and either load EmptyLoadScene offline or create a Photon
 * room online. The other handlers open a follow-up panel, set MainMenuControls.id to the Escape
 * case that backs out of it, and hide this object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MultiPlayerModeSelection : MonoBehaviour
{
    /// <summary>
    /// Indexes into modeName, lvlSelectionName and gameStyleName respectively; those strings are
    /// dictionary keys, not the displayed text.
    /// </summary>
    private int modeID = 0;
    private int lvlSelectionID = 0;
    private int gameStyleID = 0;

    /// <summary>
    /// Order matters: the dispatch tables send index 0 to the Versus handlers and 1 to the Coop
    /// ones, and likewise by position for the other two arrays.
    /// </summary>
    string[] modeName = new string[] { "versus", "cooperation" };
    string[] lvlSelectionName = new string[] { "random", "selection", "progress"};
    string[] gameStyleName = new string[] { "endless", "normal" };

    public Text[] showcase;
    public GameObject selectSetlistMenu;
    public GameObject selectSetlistNormalMenu;
    public GameObject versusProgressStartFrom;
    public GameObject coopProgresStartFrom;
    public GameObject normalProgressStartFrom;

    /// <summary>
    /// Saved as starToWin; stepped by 5 with a floor of 5.
    /// </summary>
    public int gameLength = 5;
    public Text lengthShow;
    void Start()
    {
        showcase[0].text = TranslationManager.languageDictionary[modeName[modeID]];
        showcase[1].text = TranslationManager.languageDictionary[lvlSelectionName[lvlSelectionID]];
        showcase[2].text = TranslationManager.languageDictionary[gameStyleName[gameStyleID]];
        lengthShow.text = "" + gameLength;
    }

    /// <summary>
    /// Moves modeID one step and stops at both ends: from 1, a +1 leaves it at 1; from 0, a -1
    /// leaves it at 0. Any direction other than 1 or -1 only refreshes the label.
    /// </summary>
    public void ModeButton(int direction)
    {
        if (direction == 1 && modeID != modeName.Length - 1)
        {
            modeID += direction;
        }
        if (direction == -1 && modeID != 0)
        {
            modeID += direction;
        }
        showcase[0].text = TranslationManager.languageDictionary[modeName[modeID]];
    }

    /// <summary>
    /// Same clamped stepping over the three level-selection entries; for example, 2 plus 1 stays 2.
    /// </summary>
    public void LevelSelectionButton(int direction)
    {
        if (direction == 1 && lvlSelectionID != lvlSelectionName.Length - 1)
        {
            lvlSelectionID += direction;
        }
        if (direction == -1 && lvlSelectionID != 0)
        {
            lvlSelectionID += direction;
        }
        showcase[1].text = TranslationManager.languageDictionary[lvlSelectionName[lvlSelectionID]];
    }

    public void gameStyleButton(int direction)
    {
        if (direction == 1 && gameStyleID != gameStyleName.Length - 1)
        {
            gameStyleID += direction;
        }
        if (direction == -1 && gameStyleID != 0)
        {
            gameStyleID += direction;
        }
        showcase[2].text = TranslationManager.languageDictionary[gameStyleName[gameStyleID]];
    }

    /// <summary>
    /// Adds 5 without an upper limit and subtracts 5 only above 5, so from 10 a -1 gives 5 and a
    /// further -1 keeps 5.
    /// </summary>
    public void gameLengthButton(int direction)
    {
        if (direction == 1)
        {
            gameLength += 5;
        }
        if (direction == -1 && gameLength != 5)
        {
            gameLength -= 5;
        }
        lengthShow.text = "" + gameLength;
    }

    /// <summary>
    /// Saves first, so SaveData holds the current choices before any handler runs.
    /// </summary>
    public void SelectionSwitch()
    {
        SaveDataAboutMode();      
        if (SaveData.staUseGameData.networkMode)
        { 
            SelectionGameOnline();
        }
        else
        {
            SelectionGameOffline();
        }
    }

    /// <summary>
    /// Routes modeID, then lvlSelectionID, then gameStyleID to one of twelve handlers; the buttons
    /// keep each ID in range, so every reachable combination has a case.
    /// </summary>
    private void SelectionGameOffline()
    {
        switch (modeID)
        {
            case 0:
                switch (lvlSelectionID)
                {
                    case 0:
                        switch (gameStyleID)
                        {
                            case 0:
                                VersusRandomEndless();
                                break;
                            case 1:
                                VersusRandomNormal();
                                break;
                        }
                        break;
                    case 1:
                        switch (gameStyleID)
                        {
                            case 0:
                                VersusSelectionEndless();
                                break;
                            case 1:
                                VersusSelectionNormal();
                                break;
                        }
                        break;
                    case 2:
                        switch (gameStyleID)
                        {
                            case 0:
                                VersusProgressEndless();
                                break;
                            case 1:
                                VersusProgressNormal();
                                break;
                        }
                        break;
                }
                break;
            case 1:
                switch (lvlSelectionID)
                {
                    case 0:
                        switch (gameStyleID)
                        {
                            case 0:
                                CoopRandomEndless();
                                break;
                            case 1:
                                CoopRandomNormal();
                                break;
                        }
                        break;
                    case 1:
                        switch (gameStyleID)
                        {
                            case 0:
                                CoopSelectionEndless();
                                break;
                            case 1:
                                CoopSelectionNormal();
                                break;
                        }
                        break;
                    case 2:
                        switch (gameStyleID)
                        {
                            case 0:
                                CoopProgressEndless();
                                break;
                            case 1:
                                CoopProgressNormal();
                                break;
                        }
                        break;
                }
                break;
        }
    }

    private void VersusRandomEndless()
    {
        // Random.Range with int arguments excludes the upper bound, so this picks 49, 50 or 51 and
        // stores it in RestartLevelScene.sceneReloadIndex before loading EmptyLoadScene.
        RestartLevelScene.sceneReloadIndex = Random.Range(49, 52);
        SceneManager.LoadScene("EmptyLoadScene");
    }
    /// <summary>
    /// Sets MainMenuControls.id to 8 so Escape returns to mode select; GameObject.Find needs an
    /// active object named MainMenuControls that carries that component.
    /// </summary>
    private void VersusSelectionEndless()
    {
        selectSetlistMenu.SetActive(true);
        GameObject.Find("MainMenuControls").GetComponent<MainMenuControls>().id = 8;
        this.gameObject.SetActive(false);
    }
    /// <summary>
    /// State 6 pairs with Escape case 6.
    /// </summary>
    private void VersusProgressEndless()
    {
        versusProgressStartFrom.SetActive(true);
        GameObject.Find("MainMenuControls").GetComponent<MainMenuControls>().id = 6;
        this.gameObject.SetActive(false);
    }
    private void CoopSelectionEndless()
    {
        selectSetlistMenu.SetActive(true);
        GameObject.Find("MainMenuControls").GetComponent<MainMenuControls>().id = 8;
        this.gameObject.SetActive(false);
    }
    /// <summary>
    /// State 7 pairs with Escape case 7.
    /// </summary>
    private void CoopProgressEndless()
    {
        coopProgresStartFrom.SetActive(true);
        GameObject.Find("MainMenuControls").GetComponent<MainMenuControls>().id = 7;
        this.gameObject.SetActive(false);
    }
    private void CoopRandomEndless()
    {
        // Picks 53, 54 or 55.
        RestartLevelScene.sceneReloadIndex = Random.Range(53, 56);
        SceneManager.LoadScene("EmptyLoadScene");
    }
    
    private void VersusRandomNormal()
    {
        // Picks a scene index from 5 to 43.
        RestartLevelScene.sceneReloadIndex = Random.Range(5, 44);
        SceneManager.LoadScene("EmptyLoadScene");
    }
    /// <summary>
    /// State 9 pairs with Escape case 9; Escape case 11 also returns to 9.
    /// </summary>
    private void VersusSelectionNormal()
    {
        selectSetlistNormalMenu.SetActive(true);
        GameObject.Find("MainMenuControls").GetComponent<MainMenuControls>().id = 9;
        this.gameObject.SetActive(false);
    }
    private void VersusProgressNormal()
    {
        normalProgressStartFrom.SetActive(true);
        GameObject.Find("MainMenuControls").GetComponent<MainMenuControls>().id = 10;
        this.gameObject.SetActive(false);
    }
    private void CoopRandomNormal()
    {
        RestartLevelScene.sceneReloadIndex = Random.Range(5, 44);
        SceneManager.LoadScene("EmptyLoadScene");
    }
    private void CoopSelectionNormal()
    {
        selectSetlistNormalMenu.SetActive(true);
        GameObject.Find("MainMenuControls").GetComponent<MainMenuControls>().id = 9;
        this.gameObject.SetActive(false);
    }
    /// <summary>
    /// Shares the normal progress panel and state 10 with VersusProgressNormal.
    /// </summary>
    private void CoopProgressNormal()
    {
        SaveData.staUseGameData.gameStyleID = 1;
        GameObject.Find("MainMenuControls").GetComponent<MainMenuControls>().id = 10;
        normalProgressStartFrom.SetActive(true);
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Copies all four choices into SaveData.staUseGameData, with gameLength stored as starToWin.
    /// </summary>
    private void SaveDataAboutMode()
    {
        SaveData.staUseGameData.lvlSelectionID = lvlSelectionID;
        SaveData.staUseGameData.modeID = modeID;
        SaveData.staUseGameData.gameStyleID = gameStyleID;
        SaveData.staUseGameData.starToWin = gameLength;
    }

    /// <summary>
    /// Online random: picks 57, 58 or 59 and creates a Photon room through
    /// PhotonNetworkManager.instance instead of loading a scene, then hides this panel.
    /// </summary>
    private void VersusRandomEndlessNet()
    {
        RestartLevelScene.sceneReloadIndex = Random.Range(57, 60);
        PhotonNetworkManager.instance.CreateRoom();
        this.gameObject.SetActive(false);
    }
    /// <summary>
    /// The online panel-opening handlers match their offline counterparts and set the same Escape
    /// states.
    /// </summary>
    private void VersusSelectionEndlessNet()
    {
        selectSetlistMenu.SetActive(true);
        GameObject.Find("MainMenuControls").GetComponent<MainMenuControls>().id = 8;
        this.gameObject.SetActive(false);
    }
    private void VersusProgressEndlessNet()
    {
        versusProgressStartFrom.SetActive(true);
        GameObject.Find("MainMenuControls").GetComponent<MainMenuControls>().id = 6;
        this.gameObject.SetActive(false);
    }
    private void CoopSelectionEndlessNet()
    {
        selectSetlistMenu.SetActive(true);
        GameObject.Find("MainMenuControls").GetComponent<MainMenuControls>().id = 8;
        this.gameObject.SetActive(false);
    }
    private void CoopProgressEndlessNet()
    {
        coopProgresStartFrom.SetActive(true);
        GameObject.Find("MainMenuControls").GetComponent<MainMenuControls>().id = 7;
        this.gameObject.SetActive(false);
    }
    /// <summary>
    /// Picks 61, 62 or 63.
    /// </summary>
    private void CoopRandomEndlessNet()
    {
        RestartLevelScene.sceneReloadIndex = Random.Range(61, 64);
        PhotonNetworkManager.instance.CreateRoom();
        this.gameObject.SetActive(false);
    }

    private void VersusRandomNormalNet()
    {
        RestartLevelScene.sceneReloadIndex = Random.Range(5, 44);
        PhotonNetworkManager.instance.CreateRoom();
        this.gameObject.SetActive(false);
    }
    private void VersusSelectionNormalNet()
    {
        selectSetlistNormalMenu.SetActive(true);
        GameObject.Find("MainMenuControls").GetComponent<MainMenuControls>().id = 9;
        this.gameObject.SetActive(false);
    }
    private void VersusProgressNormalNet()
    {
        normalProgressStartFrom.SetActive(true);
        GameObject.Find("MainMenuControls").GetComponent<MainMenuControls>().id = 10;
        this.gameObject.SetActive(false);
    }
    private void CoopRandomNormalNet()
    {
        RestartLevelScene.sceneReloadIndex = Random.Range(5, 44);
        PhotonNetworkManager.instance.CreateRoom();
        this.gameObject.SetActive(false);
    }
    private void CoopSelectionNormalNet()
    {
        selectSetlistNormalMenu.SetActive(true);
        GameObject.Find("MainMenuControls").GetComponent<MainMenuControls>().id = 9;
        this.gameObject.SetActive(false);
    }
    private void CoopProgressNormalNet()
    {
        SaveData.staUseGameData.gameStyleID = 1;
        GameObject.Find("MainMenuControls").GetComponent<MainMenuControls>().id = 10;
        normalProgressStartFrom.SetActive(true);
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Same routing as SelectionGameOffline, mapped to the Net handlers.
    /// </summary>
    private void SelectionGameOnline()
    {
        switch (modeID)
        {
            case 0:
                switch (lvlSelectionID)
                {
                    case 0:
                        switch (gameStyleID)
                        {
                            case 0:
                                VersusRandomEndlessNet();
                                break;
                            case 1:
                                VersusRandomNormalNet();
                                break;
                        }
                        break;
                    case 1:
                        switch (gameStyleID)
                        {
                            case 0:
                                VersusSelectionEndlessNet();
                                break;
                            case 1:
                                VersusSelectionNormalNet();
                                break;
                        }
                        break;
                    case 2:
                        switch (gameStyleID)
                        {
                            case 0:
                                VersusProgressEndlessNet();
                                break;
                            case 1:
                                VersusProgressNormalNet();
                                break;
                        }
                        break;
                }
                break;
            case 1:
                switch (lvlSelectionID)
                {
                    case 0:
                        switch (gameStyleID)
                        {
                            case 0:
                                CoopRandomEndlessNet();
                                break;
                            case 1:
                                CoopRandomNormalNet();
                                break;
                        }
                        break;
                    case 1:
                        switch (gameStyleID)
                        {
                            case 0:
                                CoopSelectionEndlessNet();
                                break;
                            case 1:
                                CoopSelectionNormalNet();
                                break;
                        }
                        break;
                    case 2:
                        switch (gameStyleID)
                        {
                            case 0:
                                CoopProgressEndlessNet();
                                break;
                            case 1:
                                CoopProgressNormalNet();
                                break;
                        }
                        break;
                }
                break;
        }
    }
}
