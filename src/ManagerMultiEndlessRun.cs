using UnityEngine;

/// <summary>
/// Local endless versus: once every active player is out, the players are ranked by apples and
/// get round stars by place as in ManagerNetworkEndlessVs; the stars add to the saved totals and
/// the series ends when a total reaches starToWin.
/// </summary>
public class ManagerMultiEndlessRun : MonoBehaviour {

    public ScoreCountMultiEndless scriptScore;
    public GameObject endEndlessUI;
    public GameObject[] starObjP1, starObjP2, starObjP3, starObjP4;

    bool[] playerEnd = new bool[4];

    void Start() {
        SaveData.staUseGameData.multiPlayerEndLevel = false;
    }

    public void PlayerEnd(int playerNr, float scoreTime, string timeText) {
        // playerNr is 1-based.
        playerEnd[playerNr - 1] = true;
        for (int i = 0; i < 4; i++) {
            if (SaveData.staUseGameData.playerData[i].isPlayerOn && !playerEnd[i]) {
                return;
            }
        }
        SaveData.staUseGameData.multiPlayerEndLevel = true;
        GameObject.Find("Clouds").GetComponentInChildren<AudioSource>().mute = true;
        ScoreCheckStar();
        endEndlessUI.SetActive(true);
    }

    /// <summary>
    /// Place 1 gets countPlayer - 1 stars, place 2 one less and so on; ties share the place above,
    /// and a player without apples gets none.
    /// </summary>
    void ScoreCheckStar() {
        int[] score = { scriptScore.P1LevelScoreApple, scriptScore.P2LevelScoreApple, scriptScore.P3LevelScoreApple, scriptScore.P4LevelScoreApple };
        GameObject[][] starObj = { starObjP1, starObjP2, starObjP3, starObjP4 };
        int count = SaveData.staUseGameData.countPlayer;
        for (int i = 0; i < 4; i++) {
            if (!SaveData.staUseGameData.playerData[i].isPlayerOn || score[i] == 0) {
                continue;
            }
            int place = 1;
            for (int j = 0; j < 4; j++) {
                if (SaveData.staUseGameData.playerData[j].isPlayerOn && score[j] > score[i]) {
                    place++;
                }
            }
            int lvlStar = count - place;
            for (int s = 0; s < lvlStar; s++) {
                starObj[i][s].SetActive(true);
            }
            SaveData.staUseGameData.playerData[i].multPoinsStar += lvlStar;
            if (SaveData.staUseGameData.playerData[i].multPoinsStar >= SaveData.staUseGameData.starToWin) {
                SaveData.staUseGameData.multiPlayerEnd1Game = true;
            }
        }
    }
}
