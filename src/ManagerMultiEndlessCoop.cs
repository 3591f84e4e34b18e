using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Local endless co-op: once every active player is out, the team's apples and stars are shown as
/// in ManagerNetworkEndlessCoop, and a better team score becomes the new record.
/// </summary>
public class ManagerMultiEndlessCoop : MonoBehaviour {

    public ScoreCountMultiEndless scriptScore;
    public GameObject endEndlessUI;
    public GameObject[] starsSummary;
    public Text scoreTextAll;
    public GameObject newScoreGO;

    bool[] playerEnd = new bool[4];

    void Start() {
        SaveData.staUseGameData.multiPlayerEndLevel = false;
    }

    public void PlayerEnd(int playerNr) {
        // playerNr is 1-based.
        playerEnd[playerNr - 1] = true;
        for (int i = 0; i < 4; i++) {
            if (SaveData.staUseGameData.playerData[i].isPlayerOn && !playerEnd[i]) {
                return;
            }
        }
        SaveData.staUseGameData.multiPlayerEndLevel = true;
        GameObject.Find("Clouds").GetComponentInChildren<AudioSource>().mute = true;
        // The summary shows the stars the team lit during the run.
        for (int i = 0; i < starsSummary.Length; i++) {
            starsSummary[i].SetActive(scriptScore.starsObj[i].activeSelf);
        }
        scoreTextAll.text = "x" + scriptScore.AllLevelScoreApple;
        if (scriptScore.AllLevelScoreApple > SaveData.staUseGameData.multiCoopRecord) {
            SaveData.staUseGameData.multiCoopRecord = scriptScore.AllLevelScoreApple;
            newScoreGO.SetActive(true);
        }
        endEndlessUI.SetActive(true);
    }
}
