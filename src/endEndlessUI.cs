/*
 * Settles an endless run when its summary screen starts. It copies the run's stars to the summary,
 * shows the apple score, updates the best score and stats for mode id, and pays apples as money
 * and gold apples as premium money. Then it checks two endless achievements, adds the apples to
 * rank progress and saves the profile.
 */
using UnityEngine;
using UnityEngine.UI;

public class endEndlessUI : MonoBehaviour			
{
    public GameObject[] starsSummary;
    public GameObject[] starsUI;
    public UnityEngine.UI.Text scoreText;

    public static int bestScoreAppleEndless1;

    public int id;

    private void CheckForNolife()
    {
        if (SaveData.staUseGameData.achiws.completed == 8 && !SaveData.staUseGameData.achiws.achiwmentsSingle[8])
        {
            SaveData.staUseGameData.achiws.achiwmentsSingle[8] = true;
            Achievments.SetSingleAchievment(8);
        }
    }

    void Start () 
    {

        bestScoreAppleEndless1 = PlayerPrefs.GetInt("bestScoreAppleEndless" + id);
            
        starsSummary[0].SetActive(starsUI[0].active);
        starsSummary[1].SetActive(starsUI[1].active);
        starsSummary[2].SetActive(starsUI[2].active);
        scoreText.text = "" + ScoreCountEndless.LevelScoreApple;

        // Stats slot 14 + id holds the last score and slot 7 + id the best; for id 2 these are 16
        // and 9.
        SaveData.staUseGameData.achiws.stats[(14 + id)] = ScoreCountEndless.LevelScoreApple;

        // Only a strictly higher score replaces the best.
        if(bestScoreAppleEndless1 < ScoreCountEndless.LevelScoreApple)
        {
            PlayerPrefs.SetInt("bestScoreAppleEndless" + id, ScoreCountEndless.LevelScoreApple);

            SaveData.staUseGameData.achiws.stats[(7 + id)] = ScoreCountEndless.LevelScoreApple;

            PlayerPrefs.Save();
        }

        SaveData.staUseGameData.money += ScoreCountEndless.LevelScoreApple;
        SaveData.staUseGameData.premiumMoney += ScoreCountEndless.LevelScoreGoldApple;

        // Reads PlayerPrefs after the write above, so a new best from this run counts; each of
        // modes 1 to 4 needs a best of at least 200.
        if(!SaveData.staUseGameData.achiws.achiwmentsSingle[6] && PlayerPrefs.GetInt("bestScoreAppleEndless" + 1) >= 200 && PlayerPrefs.GetInt("bestScoreAppleEndless" + 2) >= 200 && PlayerPrefs.GetInt("bestScoreAppleEndless" + 3) >= 200 && PlayerPrefs.GetInt("bestScoreAppleEndless" + 4) >= 200)
        {
            SaveData.staUseGameData.achiws.achiwmentsSingle[6] = true;
            Achievments.SetSingleAchievment(6);

            SaveData.staUseGameData.achiws.completed += 1;
            CheckForNolife();
        }
        // Needs progress slot 3 at exactly 120 and achievement 6 unlocked, so it can unlock in the
        // same Start that unlocked 6.
        if(!SaveData.staUseGameData.achiws.achiwmentsSingle[7] && SaveData.staUseGameData.achiws.achiwmentProgress[3] == 120 && SaveData.staUseGameData.achiws.achiwmentsSingle[6])
        {
            SaveData.staUseGameData.achiws.achiwmentsSingle[7] = true;
            Achievments.SetSingleAchievment(7);

            SaveData.staUseGameData.achiws.completed += 1;
            CheckForNolife();
        }

        SaveData.staUseGameData.achiws.achiwmentProgress[4] += ScoreCountEndless.LevelScoreApple;
        Achievments.SetRankAchievment(4);

        SaveData.SaveUseProfile();
	}

}
