using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;

public class SetingSetlist : MonoBehaviour {

    public Text setlist;
    public List<int> sceneSetlist;
    int levelNr;

    /// <summary>
    /// Keeps levelNr = sceneNumber - 4 for AddLevelNameOnScreen, so this must be called first.
    /// Scene 17 gives level 13.
    /// </summary>
    public void AddLevelToSetlist(int sceneNumber) {
        //Dodawanie numeru levelu
        levelNr = sceneNumber - 4;
        //Sprawdzanie czy gramy w ENDEAVOUR, jak tak dodajemy 4
        if (SaveData.staUseGameData.modeID == 1 && SaveData.staUseGameData.gameStyleID == 0) {
            // Endeavour levels in style 0 sit 4 scenes later. With the online shift of 8 as well,
            // the total is +12.
            sceneNumber += 4;
        }
        //Sprawdzanie czy jest online
        if (SaveData.staUseGameData.networkMode && SaveData.staUseGameData.gameStyleID == 0) {
            sceneNumber += 8;
        }
        //Dodawanie levelu do listy
        sceneSetlist.Add(sceneNumber);
    }

    public void AddLevelNameOnScreen(string levelName) {
        //Dodawanie nazwy levelu i nr na ekran
        if (levelNr < 41) {
            // Levels below 41 show as 1 to 10 within their group of ten: 13 shows as 3, 20 as 10.
            // Levels 41 and up show their name only.
            levelNr = levelNr % 10;
            if (levelNr == 0)
                levelNr = 10;

            setlist.text += TranslationManager.languageDictionary[levelName] + " " + levelNr + System.Environment.NewLine;
        }
        else {
            setlist.text += TranslationManager.languageDictionary[levelName] + System.Environment.NewLine;
        }
    }

    public void PlayButton() {
        //zapisywnaie setlisty jako array do SaveData
        SaveData.staUseGameData.selectionSetlist = sceneSetlist.ToArray();
        // Starts the setlist from the top. Index 0 below needs at least one level.
        SaveData.staUseGameData.slectionSetlistID = 0;

        //Ustawianie pierwszego lvlu na starcie
        RestartLevelScene.sceneReloadIndex = SaveData.staUseGameData.selectionSetlist[0];

        //Sprawdzanie czy multi i jedzemy do wyłączonej EmptyScene
        if (SaveData.staUseGameData.networkMode) {
            // Online, room creation takes over the start and this panel is hidden instead of
            // loading a scene.
            PhotonNetworkManager.instance.CreateRoom();
            gameObject.SetActive(false);
        } else {
            SceneManager.LoadScene("EmptyLoadScene");
        }
    }
}
