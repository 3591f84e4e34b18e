/*
 * Picks the scene to load after a multiplayer round and sends the game through EmptyLoadScene. The
 * choice is stored in RestartLevelScene.sceneReloadIndex and depends on saved state. That state
 * covers whether the multiplayer session has ended, gameStyleID, and lvlSelectionID (0 random
 * pick, 1 next setlist entry, 2 next build index). For gameStyleID 0 it also uses modeID and
 * networkMode.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MultiReplayControll : MonoBehaviour {
    public void ButtonChooseReplay() {
        //Sprawdza czy grał już w to multi i jedzie dalej
        if (SaveData.staUseGameData.multiPlayerEnd1Game == false) {
            //Przyciski playNext i repeat
            if (SaveData.staUseGameData.gameStyleID == 0) {
                switch (SaveData.staUseGameData.lvlSelectionID) {
                    //Repeat
                    case 0:
                        if (SaveData.staUseGameData.modeID == 0) {
                            // The int Random.Range excludes the maximum, so this yields 49 to 52.
                            // Network mode shifts the same block by 8, e.g. 50 becomes 58.
                            int versusScene = Random.Range(49, 53);
                            if (versusScene == 53)
                                versusScene--;

                            if (SaveData.staUseGameData.networkMode) {
                                versusScene += 8;
                            }
                            RestartLevelScene.sceneReloadIndex = versusScene;
                        }
                        else {
                            // Same as above for a modeID other than 0: 53 to 56, or 61 to 64 in
                            // network mode.
                            int coopScene = Random.Range(53, 57);
                            if (coopScene == 57)
                                coopScene--;

                            if (SaveData.staUseGameData.networkMode) {
                                coopScene += 8;
                            }
                            RestartLevelScene.sceneReloadIndex = coopScene;
                        }
                        break;
                    //PlayNext
                    case 1:
                        // Advances the saved setlist index and wraps to 0 past the end, e.g. with
                        // three entries, index 2 goes to 3 and then to 0.
                        SaveData.staUseGameData.slectionSetlistID++;
                        if (SaveData.staUseGameData.slectionSetlistID >= SaveData.staUseGameData.selectionSetlist.Length)
                            SaveData.staUseGameData.slectionSetlistID = 0;
                        RestartLevelScene.sceneReloadIndex = SaveData.staUseGameData.selectionSetlist[SaveData.staUseGameData.slectionSetlistID];
                        break;
                    //PlayNextToo
                    case 2:
                        if (SaveData.staUseGameData.modeID == 0) {
                            // Steps to the next build index and wraps inside the block: 53 returns
                            // to 49, and in network mode 61 returns to 57.
                            int versusScene = (SceneManager.GetActiveScene().buildIndex + 1);
                            if (versusScene == 53)
                                versusScene = 49;
                            if (SaveData.staUseGameData.networkMode && versusScene == 53 + 8)
                                versusScene = 49 + 8;
                            RestartLevelScene.sceneReloadIndex = versusScene;
                        }
                        else {
                            // Same stepping for the other mode: 57 wraps to 53, and in network
                            // mode 65 wraps to 61.
                            int coopScene = (SceneManager.GetActiveScene().buildIndex + 1);
                            if (coopScene == 57)
                                coopScene = 53;
                            if (SaveData.staUseGameData.networkMode && coopScene == 57 + 8)
                                coopScene = 53 + 8;
                            RestartLevelScene.sceneReloadIndex = coopScene;
                        }
                        break;
                }
            }
            else {
                Debug.Log("wykonuje else");
                //Przyciski playNext i repeat
                switch (SaveData.staUseGameData.lvlSelectionID) {
                    //Repeat
                    case 0:
                        Debug.Log("Case0");
                        // Picks a random index from 5 to 44, since the int overload excludes 45.
                        int randNorm = Random.Range(5, 45);
                        if (randNorm == 45)
                            randNorm--;
                        RestartLevelScene.sceneReloadIndex = randNorm;
                        break;
                    //PlayNext
                    case 1:
                        SaveData.staUseGameData.slectionSetlistID++;
                        if (SaveData.staUseGameData.slectionSetlistID >= SaveData.staUseGameData.selectionSetlist.Length)
                            SaveData.staUseGameData.slectionSetlistID = 0;
                        RestartLevelScene.sceneReloadIndex = SaveData.staUseGameData.selectionSetlist[SaveData.staUseGameData.slectionSetlistID];
                        break;
                    //PlayNextToo
                    case 2:
                        Debug.Log("Case2");
                        // Takes the next build index, and anything past 44 wraps back to 5, e.g.
                        // 44 gives 45 and then 5.
                        RestartLevelScene.sceneReloadIndex = (SceneManager.GetActiveScene().buildIndex + 1);
                        if ((int)RestartLevelScene.sceneReloadIndex > 44)
                            RestartLevelScene.sceneReloadIndex = 5;
                        break;
                }
            }
        }
        else {
            // Once the multiplayer session has ended, index 1 is loaded instead and the star
            // points are reset.
            RestartLevelScene.sceneReloadIndex = 1;
            SaveData.ResetStarPoint();
        }

        // The branches above only choose the target, and an lvlSelectionID outside 0 to 2 leaves
        // the previous index in place. The load itself always goes through EmptyLoadScene.
        SceneManager.LoadScene("EmptyLoadScene");
    }
}
