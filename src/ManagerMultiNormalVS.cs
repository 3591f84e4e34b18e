/*
 * Scores a round of local versus play. PlayerEnd records each finish and shows that player's apple
 * and gold-apple counts, and CheckAllPlayerEnd schedules ScoreCheck once enough joined players are
 * done. ScoreCheck gives one star point per category to the leaders in apples, gold apples and
 * fastest time, with every tied leader scoring. It shows these stars, adds them to each player's
 * multPoinsStar, and after 2.5 seconds passes to SchowPointUI. SchowPointUI sorts players by
 * accumulated stars, assigns places with shared places for ties, and fills the place panels. A
 * leader at starToWin or above sets multiPlayerEnd1Game.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ManagerMultiNormalVS : MonoBehaviour {


    public ScoreCountMultiNormal scriptScore;
    public Text txtStarToWin;
    public GameObject endStatUI;
    public GameObject endPointUI;

    public static int bestScoreAppleEndless1;

    int nrWinPlayer;
    public GameObject[] score1Place;
    public GameObject[] score2Place;
    public GameObject[] score3Place;
    public GameObject[] score4Place;

    public GameObject[] starObjP1;
    public GameObject[] starObjP2;
    public GameObject[] starObjP3;
    public GameObject[] starObjP4;

    public GameObject p1endEndlessUI;
    public GameObject p2endEndlessUI;
    public GameObject p3endEndlessUI;
    public GameObject p4endEndlessUI;

    public Text p1scoreText;
    public Text p2scoreText;
    public Text p3scoreText;
    public Text p4scoreText;
    public Text[] pScoreGoldText;

    int scorePlayerEnd;

    /// <summary>
    /// The default of 5 is replaced in Start by the saved starToWin.
    /// </summary>
    int starToWin = 5;
    [HideInInspector]
    public int[] playerEndTime = new int[4];
    [HideInInspector]
    public string[] playerEndTimeTxt = new string[4];
    /// <summary>
    /// Star points won in this round only; SchowStar adds them to the saved running totals.
    /// </summary>
    public int[] playerStarPoint = new int[4];
    /// <summary>
    /// Filled by CreateArraBoard in descending order of multPoinsStar; ScoreEndPlaceCoun then sets
    /// its places.
    /// </summary>
    List<PlayerStat> scoreBoardList = new List<PlayerStat>();
    bool[] playerEnd = new bool[4];
    public struct PlayerStat {
        public int score;
        public int place;
        public string name;
        public int playerNr;
    }

    // Use this for initialization
    void Start() {
        scriptScore = GetComponent<ScoreCountMultiNormal>();
        SaveData.staUseGameData.multiPlayerEndLevel = false;
        starToWin = SaveData.staUseGameData.starToWin;
        // Hands the star target to the text's Translate component to display.
        txtStarToWin.gameObject.GetComponent<Translate>().SetStringNumber(starToWin, 0);
    }

    public void ScoreCheck() {

        ScoreCheckStar(scriptScore.PLevelScoreApple);
        ScoreCheckStar(scriptScore.PLevelScoreGoldApple);
        ScoreCheckTimeStar(playerEndTime);
        SchowStar();
        endStatUI.SetActive(true);

        // The stats panel is destroyed at the same 2.5-second mark at which the points panel is
        // shown, so one replaces the other.
        Destroy(endStatUI, 2.5f);
        Invoke("SchowPointUI", 2.5f);
    }

    public void SchowPointUI() {
        CreateArraBoard();
        ScoreEndPlaceCoun();
        EndUIScoreAdd();
        endPointUI.SetActive(true);
    }


    /// <summary>
    /// Insertion sort into descending order of multPoinsStar. Because the test is &gt;=, a player
    /// ties in ahead of an equal score already listed. For example, scores P1 2, P2 3, P3 2 build
    /// [P1], then [P2, P1], then [P2, P3, P1].
    /// </summary>
    void CreateArraBoard() {
        PlayerStat entry;
        entry = new PlayerStat();
        bool first = true;
        for (int i = 0; i < 4; i++) {
            if (SaveData.staUseGameData.playerData[i].isPlayerOn) {
                entry.name = SaveData.staUseGameData.playerData[i].playerName;
                entry.score = SaveData.staUseGameData.playerData[i].multPoinsStar;
                print(entry.score + "star" + i);
                // A temporary place; ScoreEndPlaceCoun overwrites it.
                entry.place = SaveData.staUseGameData.countPlayer;
                entry.playerNr = i + 1;
                if (first) {
                    // PlayerStat is a struct, so each Add or Insert stores a copy and reusing
                    // entry for the next player is harmless.
                    scoreBoardList.Add(entry);
                    first = false;
                    continue;
                }
                else {
                    for (int j = 0; j < scoreBoardList.Count; j++) {
                        if (entry.score >= scoreBoardList[j].score) {
                            scoreBoardList.Insert(j, entry);
                            break;
                        }
                        else {
                            // Reached only when the new score is below every listed score, so it
                            // goes to the end.
                            if (j == scoreBoardList.Count - 1) {
                                scoreBoardList.Add(entry);
                                break;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// The first pass gives each entry its index plus one as its place. The second copies the
    /// previous place onto equal scores, which chains through runs: scores 3, 2, 2, 1 get places 1,
    /// 2, 2, 4.
    /// </summary>
    void ScoreEndPlaceCoun() {

        PlayerStat entry;
        entry = new PlayerStat();
        for (int i = 0; i < scoreBoardList.Count; i++) {
            entry.name = scoreBoardList[i].name;
            entry.score = scoreBoardList[i].score;
            entry.playerNr = scoreBoardList[i].playerNr;
            entry.place = i + 1;
            scoreBoardList[i] = entry;
            entry.playerNr = scoreBoardList[i].playerNr;
        }
        for (int i = 1; i < scoreBoardList.Count; i++) {
            if (scoreBoardList[i].score == scoreBoardList[i - 1].score) {
                entry.name = scoreBoardList[i].name;
                entry.score = scoreBoardList[i].score;
                entry.place = scoreBoardList[i - 1].place;
                entry.playerNr = scoreBoardList[i].playerNr;
                scoreBoardList[i] = entry;
            }
        }
    }

    /// <summary>
    /// Entries 0 and 1 are always read, so this expects at least two players on the board. Entries
    /// 2 and 3 are read only when countPlayer is above 2 or 3.
    /// </summary>
    void EndUIScoreAdd() {
        if (scoreBoardList[0].score >= starToWin) {        
            SaveData.staUseGameData.multiPlayerEnd1Game = true;
        }
        // Panel slot 0 gets the zero-based player number, slot 1 the name, slot 2 the star total,
        // slots 3 and 4 appear at starToWin or above, and slot 5 is filled to the fraction
        // reached.
        score1Place[0].GetComponent<CustomizationControllMultiPlayer>().playerNumber = scoreBoardList[0].playerNr - 1;
        score1Place[1].GetComponent<Text>().text = scoreBoardList[0].name;
        score1Place[2].GetComponent<Text>().text = scoreBoardList [0].score.ToString();
            if (scoreBoardList[0].score >= starToWin) {
            score1Place[3].SetActive(true);
            score1Place[4].SetActive(true);
        }
        // The float casts avoid integer division; 3 stars of 5 fill 0.6 of the bar.
        score1Place[5].GetComponent<Image>().fillAmount = (float)scoreBoardList[0].score / (float)starToWin;


        score2Place[0].GetComponent<CustomizationControllMultiPlayer>().playerNumber = scoreBoardList[1].playerNr - 1;
        score2Place[1].GetComponent<Text>().text = scoreBoardList[1].name;
        score2Place[2].GetComponent<Text>().text = scoreBoardList[1].score.ToString();
        if (scoreBoardList[1].score >= starToWin) {
            score2Place[3].SetActive(true);
            score2Place[4].SetActive(true);
        }
        score2Place[5].GetComponent<Image>().fillAmount = (float)scoreBoardList[1].score / (float)starToWin;


        if (SaveData.staUseGameData.countPlayer > 2) {
            score3Place[0].GetComponent<CustomizationControllMultiPlayer>().playerNumber = scoreBoardList[2].playerNr - 1;
            score3Place[1].GetComponent<Text>().text = scoreBoardList[2].name;
            score3Place[2].GetComponent<Text>().text = scoreBoardList[2].score.ToString();
        if (scoreBoardList[2].score >= starToWin) {
            score3Place[3].SetActive(true);
            score3Place[4].SetActive(true);
        }
            score3Place[5].GetComponent<Image>().fillAmount = (float)scoreBoardList[2].score / (float)starToWin;

        }
        if (SaveData.staUseGameData.countPlayer > 3) {
            score4Place[0].GetComponent<CustomizationControllMultiPlayer>().playerNumber = scoreBoardList[3].playerNr - 1;
            score4Place[1].GetComponent<Text>().text = scoreBoardList[3].name;
            score4Place[2].GetComponent<Text>().text = scoreBoardList[3].score.ToString();
        if (scoreBoardList[3].score >= starToWin) {
            score4Place[3].SetActive(true);
            score4Place[4].SetActive(true);
        }
            score4Place[5].GetComponent<Image>().fillAmount = (float)scoreBoardList[3].score / (float)starToWin;

        }
    }


    /// <summary>
    /// best starts at 1, so a player needs at least one item to earn the point, and an all-zero
    /// array gives nobody a star. For example, [4, 4, 1, 0] gives players 1 and 2 one point each.
    /// </summary>
    public void ScoreCheckStar(int[] arrayScore) {
        int best = 1;
        for (int i = 0; i < arrayScore.Length; i++) {
            if (arrayScore[i] > best) {
                best = arrayScore[i];
            }
        }
        for (int i = 0; i < arrayScore.Length; i++) {
            if (arrayScore[i] == best) {
                playerStarPoint[i]++;
            }
        }
    }

    /// <summary>
    /// Lowest time wins. Times of zero or less are skipped, so a player with no recorded time never
    /// takes the point, and equal best times all score.
    /// </summary>
    public void ScoreCheckTimeStar(int[] arrayScore) {
        int best = 999990;
        for (int i = 0; i < arrayScore.Length; i++) {
            if (arrayScore[i] < best && arrayScore[i] > 0) {
                best = arrayScore[i];
            }
        }
        for (int i = 0; i < arrayScore.Length; i++) {
            if (arrayScore[i] == best) {
                playerStarPoint[i]++;
            }
        }
    }

    /// <summary>
    /// Lights each player's first playerStarPoint star objects in order, so each star array must be
    /// at least that long.
    /// </summary>
    public void SchowStar() {
        for (int i = 0; i < playerStarPoint[0]; i++) {
            starObjP1[i].SetActive(true);
        }
        SaveData.staUseGameData.playerData[0].multPoinsStar += playerStarPoint[0];
        for (int i = 0; i < playerStarPoint[1]; i++) {
            starObjP2[i].SetActive(true);
        }
        SaveData.staUseGameData.playerData[1].multPoinsStar += playerStarPoint[1];
        for (int i = 0; i < playerStarPoint[2]; i++) {
            starObjP3[i].SetActive(true);
        }
        SaveData.staUseGameData.playerData[2].multPoinsStar += playerStarPoint[2];
        for (int i = 0; i < playerStarPoint[3]; i++) {
            starObjP4[i].SetActive(true);
        }
        SaveData.staUseGameData.playerData[3].multPoinsStar += playerStarPoint[3];

    }

    public void PlayerEnd(int playerNr, float timeScore, string txtTime) {
        // The cast drops the fractional part, so times within the same whole unit tie in
        // ScoreCheckTimeStar.
        playerEndTime[playerNr - 1] = (int)timeScore;
        playerEndTimeTxt[playerNr - 1] = txtTime;
        playerEnd[playerNr - 1] = true;
        switch (playerNr) {
            case 1:
                p1endEndlessUI.SetActive(true);
                p1scoreText.text = "x " + scriptScore.PLevelScoreApple[0].ToString();
                pScoreGoldText[0].text = "x " + scriptScore.PLevelScoreGoldApple[0].ToString();
                break;
            case 2:
                p2endEndlessUI.SetActive(true);
                p2scoreText.text = scriptScore.PLevelScoreApple[1].ToString();
                pScoreGoldText[1].text = scriptScore.PLevelScoreGoldApple[1].ToString();
                break;

            case 3:
                p3endEndlessUI.SetActive(true);
                p3scoreText.text = scriptScore.PLevelScoreApple[2].ToString();
                pScoreGoldText[2].text = scriptScore.PLevelScoreGoldApple[2].ToString();
                break;

            case 4:
                p4endEndlessUI.SetActive(true);
                p4scoreText.text = scriptScore.PLevelScoreApple[3].ToString();
                pScoreGoldText[3].text = scriptScore.PLevelScoreGoldApple[3].ToString();
                break;
        }
        CheckAllPlayerEnd();
    }



    /// <summary>
    /// A joined player who has not finished sets the count back to zero.
    /// </summary>
    void CheckAllPlayerEnd() {
        for (int i = 0; i < 4; i++) {
            if (SaveData.staUseGameData.playerData[i].isPlayerOn) {
                if (playerEnd[i]) {
                    scorePlayerEnd++;
                }
                else {
                    scorePlayerEnd = 0;
                }
            }
        }
        if (scorePlayerEnd >= SaveData.staUseGameData.countPlayer) {
            SaveData.staUseGameData.multiPlayerEndLevel = true;
           GetComponent<LevelTimer>().paused = true;
            GameObject.Find("Clouds").GetComponentInChildren<AudioSource>().mute = true;
            // ScoreCheck is invoked by name 0.1 seconds later.
            Invoke("ScoreCheck", 0.1f);
        }
    }
}
