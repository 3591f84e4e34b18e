/*
 * Handles the end of a local co-op level. Start fills the info panel with the apple and gold-apple
 * targets and the record time unpacked from recordMMssSS. Each finish or death comes in through
 * PlayerEnd, which stores the time, shows that player's panel and, on death, starts a coroutine
 * that takes away part of their apples; CheckAllPlayerEnd then tests whether every joined player
 * is done. When they are, the timer is paused and either a win screen with up to three stars
 * follows after 1.5 seconds, or the lose screen is shown at once.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ManagerMultiNormalCoop : MonoBehaviour {

    public GameObject[] playerfoxInMenu;
    public int nrCurrentLevel;
    public ScoreCountMultiNormal scriptScore;
    public GameObject endUITeam;
    public GameObject endUILoseTeam;

    public Text[] levInfoAppNoAppGoTime;
    int nrNastLevelu;
    /// <summary>
    /// Indexed by player number minus one, as are the other per-player arrays here.
    /// </summary>
    public float[] playerEndTime = new float[4];
    [HideInInspector]
    public string[] playerEndTimeTxt = new string[4];

    int score;
    public Text appleTeamScoreTxt;
    public Text goldAppleTeamScoreTxt;
    public Text timeTeamScoreTxt;
    float setne, seconds, minutes;
    public float recordMMssSS;
    float actualMMssSS;
    public GameObject[] stars;
    /// <summary>
    /// currentStars counts the stars earned in this run, 0 to 3; bestStars is read from the save
    /// data to compare.
    /// </summary>
    int currentStars, bestStars;

    public GameObject endPointPlayerUI;
    public GameObject[] playerSingleEndScoreUI;
    public Text[] pScoreAppleText;
    public Text[] pScoreGoldAppleText;
    public Text[] pScoreAppleGame;
    public Text teamScoreTxt;
    public AudioClip losePoint;

    int scorePlayerEnd;
    int scorePlayerWin;

    public Text[] LoseWinTxt;

    // Use this for initialization
    void Start() {
        scriptScore = GetComponent<ScoreCountMultiNormal>();
        // Cleared here and set to true only by CheckAllPlayerEnd once the whole team is done.
        SaveData.staUseGameData.multiPlayerEndLevel = false;

        levInfoAppNoAppGoTime[0].text = "x" + scriptScore.MaxLvlScoreApple;
        levInfoAppNoAppGoTime[1].text = "x" + scriptScore.MaxLvlScoreGoldApple;

        // Slots 3 and 4 show a running "x 0 / max" counter; slots 0 and 1 show only the targets.
        levInfoAppNoAppGoTime[3].text = "x 0" + System.Environment.NewLine + "/" + scriptScore.MaxLvlScoreApple;
        levInfoAppNoAppGoTime[4].text = "x 0" + System.Environment.NewLine + "/" + scriptScore.MaxLvlScoreGoldApple;

        // The record is packed as minutes*10000 + seconds*100 + hundredths. For example, 12345
        // gives setne 45, seconds 23 and minutes 1, shown as "01:23:45".
        setne = recordMMssSS % 100;
        seconds = ((recordMMssSS % 10000) - setne) / 100;
        // The modulo by 1000000 keeps minutes to two digits, at most 99.
        minutes = ((recordMMssSS % 1000000) - (seconds * 100 + setne)) / 10000;

        string s, m;
        // Pads seconds and minutes to two digits, so 5 seconds shows as "05".
        if (seconds < 10) {
            s = "0" + seconds;
        }
        else {
            s = seconds.ToString();
        }
        if (minutes < 10) {
            m = "0" + minutes;
        }
        else {
            m = minutes.ToString();
        }

        // Hundredths are padded the same way, giving the fixed "mm:ss:hh" shape.
        levInfoAppNoAppGoTime[2].text = m + ":" + s + ":" + (setne < 10 ? "0" : "") + setne;
    }

    public void EndLevel() {
        ShowFinalScore();
        endUITeam.SetActive(true);

    }

    public void LoseLevel() {
        endUILoseTeam.SetActive(true);
    }
    void ShowFinalScore() {
        // The finished time is taken from the LevelTimer on this object, both as text and as its
        // three numeric parts.
        timeTeamScoreTxt.text = GetComponent<LevelTimer>().timerText.text;
        setne = GetComponent<LevelTimer>().setne;
        seconds = GetComponent<LevelTimer>().seconds;
        minutes = GetComponent<LevelTimer>().minutes;
        // Packs the time the same way as the record so the two compare as numbers. For example,
        // 1:05:30 becomes 10530. Only a strictly lower value earns the time star in slot 2.
        actualMMssSS = minutes * 10000 + seconds * 100 + setne;
        if (actualMMssSS < recordMMssSS) {
            ShowStar(2);
            currentStars++;
        }
        appleTeamScoreTxt.text = "x " + scriptScore.TeamAppleScore.ToString();
        // Reaching at least the level's apple total earns star slot 1; the gold-apple total earns
        // slot 0.
        if (scriptScore.TeamAppleScore >= scriptScore.MaxLvlScoreApple) {
            ShowStar(1);
            currentStars++;
        }
        goldAppleTeamScoreTxt.text = "x " + scriptScore.TeamGoldAppleScore.ToString();
        if (scriptScore.TeamGoldAppleScore >= scriptScore.MaxLvlScoreGoldApple) {
            ShowStar(0);
            currentStars++;
        }

        // The saved best for this level index is only ever raised, never lowered.
        bestStars = SaveData.staUseGameData.lvlMultiNormalCoopBestStars[nrCurrentLevel];
        if (bestStars < currentStars) {
            SaveData.staUseGameData.lvlMultiNormalCoopBestStars[nrCurrentLevel] = currentStars;
        }
    }

    void ShowStar(int i) {
        stars[i].SetActive(true);
    }

    /// <summary>
    /// playerNr is 1-based; isDie marks a player who died instead of finishing.
    /// </summary>
    public void PlayerEnd(int playerNr, float timeScore, string txtTime, bool isDie) {
        playerEndTime[playerNr - 1] = timeScore;
        playerEndTimeTxt[playerNr - 1] = txtTime;

        playerfoxInMenu[playerNr - 1].SetActive(true);
        if (isDie) {
            // A dead player loses a twentieth of their apples, rounded down, but at least one if
            // they hold any. For example, 45 apples cost 2, 7 cost 1, and 0 cost nothing.
            int applesLost = scriptScore.PLevelScoreApple[playerNr - 1] / 20;
            if (applesLost < 1 && scriptScore.PLevelScoreApple[playerNr - 1] > 0) {
                applesLost = 1;
            }
            StartCoroutine(LosePlayerPoint(applesLost, playerNr - 1));
        }
        switch (playerNr) {
            case 1:
                playerSingleEndScoreUI[playerNr - 1].SetActive(true);
                pScoreAppleText[playerNr - 1].text = "x " + scriptScore.PLevelScoreApple[0].ToString();
                pScoreGoldAppleText[0].text = "x " + scriptScore.PLevelScoreGoldApple[0].ToString();
                break;
            case 2:
                playerSingleEndScoreUI[playerNr - 1].SetActive(true);
                pScoreAppleText[playerNr - 1].text = scriptScore.PLevelScoreApple[1].ToString();
                pScoreGoldAppleText[1].text = scriptScore.PLevelScoreGoldApple[1].ToString();
                break;

            case 3:
                playerSingleEndScoreUI[playerNr - 1].SetActive(true);
                pScoreAppleText[playerNr - 1].text = scriptScore.PLevelScoreApple[2].ToString();
                pScoreGoldAppleText[2].text = scriptScore.PLevelScoreGoldApple[2].ToString();
                break;

            case 4:
                playerSingleEndScoreUI[playerNr - 1].SetActive(true);
                pScoreAppleText[playerNr - 1].text = scriptScore.PLevelScoreApple[3].ToString();
                pScoreGoldAppleText[3].text = scriptScore.PLevelScoreGoldApple[3].ToString();
                break;
        }
        // Runs after every report, so the final player's report is the one that ends the level.
        CheckAllPlayerEnd();
    }

    /// <summary>
    /// The totals drop at once. The texts then count down one apple every 0.1 seconds: at step i
    /// they show the new total plus count minus (i + 1). With count 3 and 40 apples this gives 39,
    /// 38 and 37, ending at the stored 37.
    /// </summary>
    public IEnumerator LosePlayerPoint(int count, int playerNr) {
        scriptScore.TeamAppleScore -= count;
        scriptScore.PLevelScoreApple[playerNr] -= count;

        for (int i = 0; i < count; i++) {
            pScoreAppleGame[playerNr].color = Color.red;
            GetComponent<AudioSource>().PlayOneShot(losePoint);
            teamScoreTxt.text = "x " + (scriptScore.TeamAppleScore + (count - (i + 1))).ToString() + System.Environment.NewLine + "/" + scriptScore.MaxLvlScoreApple;
            pScoreAppleGame[playerNr].text = "x " + (scriptScore.PLevelScoreApple[playerNr] + (count - (i + 1))).ToString();
            yield return new WaitForSeconds(0.1f);
        }
        pScoreAppleGame[playerNr].color = Color.white;
        pScoreAppleText[playerNr].text = "x " + scriptScore.PLevelScoreApple[playerNr].ToString();
        pScoreGoldAppleText[playerNr].text = "x " + scriptScore.PLevelScoreGoldApple[playerNr].ToString();
        // The team counter turns back to white only when the team is below the level's apple
        // total.
        if (scriptScore.TeamAppleScore < scriptScore.MaxLvlScoreApple) {
            teamScoreTxt.color = Color.white;
        }
    }

    /// <summary>
    /// Both counters start from zero on each call. Any active player still running resets them to
    /// zero.
    /// </summary>
    void CheckAllPlayerEnd() {
        scorePlayerEnd = scorePlayerWin = 0;
        for (int i = 0; i < 4; i++) {
            if (SaveData.staUseGameData.playerData[i].isPlayerOn) {
                if (SaveData.staUseGameData.playerData[i].isPlayerDie || SaveData.staUseGameData.playerData[i].isPlayerEnd) {
                    scorePlayerEnd++;
                    if (SaveData.staUseGameData.playerData[i].isPlayerEnd) {
                        scorePlayerWin++;
                    }
                }
                else {
                    scorePlayerEnd = 0;
                    scorePlayerWin = 0;
                }
            }
        }
        // Ends the level once the count of dead or finished joined players reaches countPlayer;
        // the team wins only if that many actually finished.
        if (scorePlayerEnd >= SaveData.staUseGameData.countPlayer) {
            SaveData.staUseGameData.multiPlayerEndLevel = true;
            GetComponent<LevelTimer>().paused = true;
            // Expects a scene object named "Clouds" with an AudioSource among its children.
            GameObject.Find("Clouds").GetComponentInChildren<AudioSource>().mute = true;
            if (scorePlayerWin >= SaveData.staUseGameData.countPlayer) {
                PlayerSingleEndScore();
                // EndLevel is invoked by name after 1.5 seconds, while the per-player panel from
                // PlayerSingleEndScore is still on screen.
                Invoke("EndLevel", 1.5f);
            }
            else {
                LoseLevel();
            }
        }
    }

    public void PlayerSingleEndScore() {
        for (int i = 0; i < 4; i++) {
            if (SaveData.staUseGameData.playerData[i].isPlayerOn) {
                if (SaveData.staUseGameData.playerData[i].isPlayerDie) {
                    // Only joined players who died get this label; finishers keep whatever text
                    // the panel already holds.
                    LoseWinTxt[i].text = "Not Finished\n Lost points";
                }
            }
        }
        endPointPlayerUI.SetActive(true);
        // The per-player panel is destroyed 2.1 seconds after it is shown.
        Destroy(endPointPlayerUI, 2.1f);
    }
}
