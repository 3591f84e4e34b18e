/*
 * Runs when a level's end screen appears. It stops the level by muting the cloud audio, pausing
 * LevelTimer and removing HUD objects. It then reads the timer and ScoreCount from the "Scripts"
 * object, lights up to three stars and records progress. Results go to PlayerPrefs keys
 * "Level"+index (unlock flag), "LevelScr"+index (best gold apple count) and "LevelStars"+index
 * (best star count), and to the achievement data in SaveData.staUseGameData. ShowFinalScore runs
 * inside Start before SaveUseProfile, so star-based achievement changes are included in that save.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class EndLevelUI : MonoBehaviour {

    /// <summary>
    /// Build index of the following scene, so nrNastLevelu - 1 is the level just finished.
    /// </summary>
    private int nrNastLevelu;
    private int score;
    public Text EndLvlScore;
    public GameObject btnHome;
    public GameObject cherry;
    public GameObject cherryGold;
    public GameObject timer;

    public Text appleScoreTxt;
    public Text goldAppleScoreTxt;
    public Text timeScoreTxt;

    /// <summary>
    /// Copies of LevelTimer's hundredths, seconds and minutes at the finish.
    /// </summary>
    private float setne;
    private float seconds;
    private float minutes;

    /// <summary>
    /// Star threshold in the same packed form as actualMMssSS; a time strictly below it earns star
    /// index 2.
    /// </summary>
    public float recordMMssSS;      //record za czasy ( MM:SS:mili )
    private float actualMMssSS;

    private GameObject scripts;

    public GameObject[] stars;
    /// <summary>
    /// Stars earned this run (0 to 3), compared against the stored best in bestStars.
    /// </summary>
    private int currentStars;
    private int bestStars;

    [Header("Koniec gry")]
    public GameObject cutSceneCtrl;

    /// <summary>
    /// Grants single achievement 8 once the completed counter is exactly 8. It is called right
    /// after each increment of completed, so the count is checked at the moment it changes.
    /// </summary>
    private void CheckForNolife()
    {
        if (SaveData.staUseGameData.achiws.completed == 8 && !SaveData.staUseGameData.achiws.achiwmentsSingle[8])
        {
            SaveData.staUseGameData.achiws.achiwmentsSingle[8] = true;
            Achievments.SetSingleAchievment(8);
        }
    }

    // Use this for initialization
    void Start () {
        GameObject.Find("Clouds").GetComponentInChildren<AudioSource>().mute = true;
        // Pausing the timer first keeps the values ShowFinalScore reads fixed at the finish time.
        GameObject.Find("Scripts").GetComponent<LevelTimer>().paused = true;

        Destroy(btnHome);
        Destroy(cherry);
        Destroy(cherryGold);
        Destroy(timer);

        // For example, finishing build index 14 gives 15.
        nrNastLevelu = SceneManager.GetActiveScene().buildIndex + 1;


        RestartLevelScene.sceneReloadIndex = nrNastLevelu;
        //ZAPISANIE STATYSTYK DO SAVE DATA

        score = GameObject.Find("Scripts").GetComponent<ScoreCount>().LevelScoreGoldApple;

        ShowFinalScore();

        // The next level is unlocked on any finish, whatever the result.
        PlayerPrefs.SetInt("Level" + (nrNastLevelu), 1);    //zawsze za każdym razem gdj dojdziesz do końca kolejnego lvlu to ustawiaj że jest on odblokowany bez wzgledu na jego wynik
        // Finishing build index 14 grants single achievement 2 once, counts it in completed and
        // also unlocks level 45. Indices 24, 34 and 44 follow the same pattern with achievements 3
        // to 5 and levels 46 to 48.
        if ((nrNastLevelu - 1) == 14)           //DLA ACH NO_LIFE
        {
            if (!SaveData.staUseGameData.achiws.achiwmentsSingle[2])
            {
                SaveData.staUseGameData.achiws.achiwmentsSingle[2] = true;
                SaveData.staUseGameData.achiws.completed++;
                Achievments.SetSingleAchievment(2);
                CheckForNolife();
            }
            PlayerPrefs.SetInt("Level" + (15), 1);
            PlayerPrefs.SetInt("Level" + (45), 1);
        }

        if ((nrNastLevelu - 1) == 24)
        {
            if (!SaveData.staUseGameData.achiws.achiwmentsSingle[3])
            {
                SaveData.staUseGameData.achiws.achiwmentsSingle[3] = true;
                Achievments.SetSingleAchievment(3);
                SaveData.staUseGameData.achiws.completed+=1;
                CheckForNolife();
            }

            PlayerPrefs.SetInt("Level" + (46), 1);
        }
        if ((nrNastLevelu - 1) == 34)
        {
            if (!SaveData.staUseGameData.achiws.achiwmentsSingle[4])
            {
                SaveData.staUseGameData.achiws.achiwmentsSingle[4] = true;
                Achievments.SetSingleAchievment(4);
                SaveData.staUseGameData.achiws.completed+=1;
                CheckForNolife();
            }
            
            PlayerPrefs.SetInt("Level" + (47), 1);
        }
        if ((nrNastLevelu - 1) == 44)
        {
            if (!SaveData.staUseGameData.achiws.achiwmentsSingle[5])
            {
                SaveData.staUseGameData.achiws.achiwmentsSingle[5] = true;
                Achievments.SetSingleAchievment(5);
                SaveData.staUseGameData.achiws.completed+=1;
                CheckForNolife();
            }

            PlayerPrefs.SetInt("Level" + (48), 1);
        }



        // Only a higher gold apple count replaces the stored one, and an improvement that reaches
        // 3 bumps stats[7].
        if (PlayerPrefs.HasKey("LevelScr" + (nrNastLevelu - 1)))
        {
            int tempLvlScore = PlayerPrefs.GetInt("LevelScr" + (nrNastLevelu - 1));     //get the current lvl score and check if new score is bigger
            if (score > tempLvlScore)
            {
                if(score==3)
                {
                    SaveData.staUseGameData.achiws.stats[7]++;
                }
                PlayerPrefs.SetInt("LevelScr" + (nrNastLevelu-1), score);    //jak nowy wynik jest większy od bierzącego wyniku
                                                                            //wpisuje nowy wynik dla tego lvlu
            }

        } else
        {
            // No score was stored for this level yet, so this is counted in stats[6] and the score
            // is written unconditionally.
            SaveData.staUseGameData.achiws.stats[6]++;
            PlayerPrefs.SetInt("LevelScr" + (nrNastLevelu - 1), score);
        }

        // Persists the achievement and stat changes made above and in ShowFinalScore.
        SaveData.SaveUseProfile();
    }

    public void LoadNextLvl()
    {

        // At build index 44 the cutscene controller is activated in place of loading another
        // scene.
        if (SceneManager.GetActiveScene().buildIndex == 44)
        {
            cutSceneCtrl.SetActive(true);
        }
        else
        {
            // Start has already stored the next build index in RestartLevelScene.sceneReloadIndex
            // before this intermediate scene loads.
            SceneManager.LoadScene("EmptyLoadScene");
        }
    }

    void ShowFinalScore()
    {
        //wyswietlanie czasu
        scripts = GameObject.Find("Scripts");
        setne = scripts.GetComponent<LevelTimer>().setne;
        seconds = scripts.GetComponent<LevelTimer>().seconds;
        minutes = scripts.GetComponent<LevelTimer>().minutes;

        // Packs the time into one comparable number, for example 1 minute 23 seconds 45 hundredths
        // gives 10000 + 2300 + 45 = 12345.
        actualMMssSS = (minutes * 10000) + (seconds * 100) + setne;
        Debug.Log(actualMMssSS);
        // Shown without zero padding, so 1 minute 5 seconds 3 hundredths reads "1:5:3".
        timeScoreTxt.text = (minutes + ":" + seconds + ":" + setne);

        if (actualMMssSS < recordMMssSS)
        {
            ShowStar(2);
            currentStars++;
        }


        //wyświetlanie zebranych jabłek
        appleScoreTxt.text = "x " + GameObject.Find("Scripts").GetComponent<ScoreCount>().LevelScoreApple;

        // Uses >=, so collecting at least the maximum earns star 0.
        if (GameObject.Find("Scripts").GetComponent<ScoreCount>().LevelScoreApple >=
            GameObject.Find("Scripts").GetComponent<ScoreCount>().MaxLvlScoreApple)
        {
            ShowStar(0);
            currentStars++;
        }


        //wyświetlanie zebranych złotych jabłek
        goldAppleScoreTxt.text = "x " + GameObject.Find("Scripts").GetComponent<ScoreCount>().LevelScoreGoldApple;

        // Gold apples need an exact match with the maximum to earn star 1.
        if (GameObject.Find("Scripts").GetComponent<ScoreCount>().LevelScoreGoldApple ==
            GameObject.Find("Scripts").GetComponent<ScoreCount>().MaxLvlScoreGoldApple)
        {
            ShowStar(1);
            currentStars++;
        }

        // A missing key reads as 0, so any star on a first finish counts as an improvement.
        bestStars = PlayerPrefs.GetInt("LevelStars" + SceneManager.GetActiveScene().buildIndex);

        if (bestStars < currentStars)
        {
            //update the ACH
            SaveData.staUseGameData.achiws.achiwmentProgress[3] -= bestStars;
            SaveData.staUseGameData.achiws.achiwmentProgress[3] += currentStars;

            Achievments.SetRankAchievment(3);

            // Achievement 7 needs the star total to be exactly 120 and achievement 6 to be held
            // already.
            if (!SaveData.staUseGameData.achiws.achiwmentsSingle[7] &&
                SaveData.staUseGameData.achiws.achiwmentProgress[3] == 120 &&
                SaveData.staUseGameData.achiws.achiwmentsSingle[6])
            {
                SaveData.staUseGameData.achiws.achiwmentsSingle[7] = true;
                Achievments.SetSingleAchievment(7);
                SaveData.staUseGameData.achiws.completed++;
                CheckForNolife();
            }

            // Stores the new best and flushes PlayerPrefs right away.
            PlayerPrefs.SetInt("LevelStars" + SceneManager.GetActiveScene().buildIndex, currentStars);
            PlayerPrefs.Save();
        }
    }

    void ShowStar(int i)
    {
        stars[i].SetActive(true);
    }
}
