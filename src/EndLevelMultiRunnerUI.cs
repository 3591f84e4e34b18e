/*
 * Runs once when the end-of-level panel appears: it mutes the cloud audio, pauses the LevelTimer,
 * removes the in-level HUD objects and then scores the run. ShowFinalScore reads the time and the
 * apple counts from the Scripts object's LevelTimer and ScoreCount, lights up to three stars and
 * keeps the best star count for the level in PlayerPrefs. Start also unlocks the next build index
 * and keeps the best gold apple count for this level, and LoadNextLvl loads that next scene.
 */
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;

public class EndLevelMultiRunnerUI : MonoBehaviour
{
    int nrNastLevelu;
    int score;
    public Text EndLvlScore;

    public GameObject btnHome;

    public GameObject cherry;
    public GameObject cherryGold;
    public GameObject timer;

    public Text appleScoreTxt;
    public Text goldAppleScoreTxt;
    public Text timeScoreTxt;

    float setne;
    float seconds;
    float minutes;

    public float recordMMssSS;
    float actualMMssSS;

    GameObject scripts;

    public GameObject[] stars;
    int currentStars;
    int bestStars;

    // Use this for initialization
    void Start()
    {
        GameObject.Find("Clouds").GetComponentInChildren<AudioSource>().mute =true;

        GameObject.Find("Scripts").GetComponent<LevelTimer>().paused = true;

        Destroy(btnHome);
        Destroy(cherry);
        Destroy(cherryGold);
        Destroy(timer);

        // The save keys use different indices: "Level" takes the next index as an unlock flag,
        // while "LevelScr" takes nrNastLevelu - 1, which is this scene's own index.
        nrNastLevelu = SceneManager.GetActiveScene().buildIndex + 1;

        score = GameObject.Find("Scripts").GetComponent<ScoreCount>().LevelScoreGoldApple;

        ShowFinalScore();


        if (!PlayerPrefs.HasKey("Level" + nrNastLevelu))
        {
            PlayerPrefs.SetInt("Level" + nrNastLevelu, 1);
            PlayerPrefs.SetInt("LevelScr" + (nrNastLevelu - 1), score);
        }
        else
        {
            int tempLvlScore = PlayerPrefs.GetInt("LevelScr" + (nrNastLevelu - 1));
            if (score > tempLvlScore)
            {
                PlayerPrefs.SetInt("LevelScr" + (nrNastLevelu - 1), score);
            }
        }
        
    }



    public void LoadNextLvl()
    {
        SceneManager.LoadScene(nrNastLevelu);
    }


    void ShowFinalScore()
    {
        scripts = GameObject.Find("Scripts");

        setne = scripts.GetComponent<LevelTimer>().setne;
        seconds = scripts.GetComponent<LevelTimer>().seconds;
        minutes = scripts.GetComponent<LevelTimer>().minutes;

        // Packs the time into one number that compares correctly while seconds and setne stay
        // below 100: 1 minute, 23 seconds and 45 gives 10000 + 2300 + 45 = 12345, which beats a
        // recordMMssSS of 13000.
        actualMMssSS = (minutes * 10000) + (seconds * 100) + setne;

        Debug.Log(actualMMssSS);

        timeScoreTxt.text = minutes + ":" + seconds + ":" + setne;

        if (actualMMssSS < recordMMssSS)
        {
            ShowStar(2);
            currentStars++;
        }



        appleScoreTxt.text = "x " + GameObject.Find("Scripts").GetComponent<ScoreCount>().LevelScoreApple;

        if (GameObject.Find("Scripts").GetComponent<ScoreCount>().LevelScoreApple >= GameObject.Find("Scripts").GetComponent<ScoreCount>().MaxLvlScoreApple)
        {
            ShowStar(0);
            currentStars++;
        }


        goldAppleScoreTxt.text = "x " + GameObject.Find("Scripts").GetComponent<ScoreCount>().LevelScoreGoldApple;

        if (GameObject.Find("Scripts").GetComponent<ScoreCount>().LevelScoreGoldApple == GameObject.Find("Scripts").GetComponent<ScoreCount>().MaxLvlScoreGoldApple)
        {
            ShowStar(1);
            currentStars++;
        }

        // A missing key reads as 0, so any star earned on a first finish gets saved.
        bestStars = PlayerPrefs.GetInt("LevelStars" + SceneManager.GetActiveScene().buildIndex);

        if (bestStars < currentStars)
        {
            PlayerPrefs.SetInt("LevelStars" + SceneManager.GetActiveScene().buildIndex, currentStars);
            PlayerPrefs.Save();
        }
    }


    void ShowStar(int i)
    {
        stars[i].SetActive(true);
    }
}
