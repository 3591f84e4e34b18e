/*
 * Shows the winner and winning apple score of a four-player endless run. The four tallies are
 * compared once, in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndMultiEndlessRunUI : MonoBehaviour
{
    public Text scoreText;
    public Text playerWinTxt;

    public static int bestScoreAppleEndless1;
    public ScoreCountMultiEndless scriptScore;
    void Start()
    {

        // Each test needs strictly more apples, so a tie passes to a later player. With P1=5,
        // P2=5, P3=0, P4=0, P1 fails and P2 wins. With all four equal, P4 is shown.
        if (scriptScore.P1LevelScoreApple > scriptScore.P2LevelScoreApple && scriptScore.P1LevelScoreApple > scriptScore.P3LevelScoreApple && scriptScore.P1LevelScoreApple > scriptScore.P4LevelScoreApple)
        {
            scoreText.text = scriptScore.P1LevelScoreApple.ToString();
            playerWinTxt.text = "P1 WIN";
        }
        else if(scriptScore.P2LevelScoreApple > scriptScore.P3LevelScoreApple && scriptScore.P2LevelScoreApple > scriptScore.P4LevelScoreApple)
        {
            scoreText.text = scriptScore.P2LevelScoreApple.ToString();
            playerWinTxt.text = "P2 WIN";
        }
        else if (scriptScore.P3LevelScoreApple > scriptScore.P4LevelScoreApple)
        {
            scoreText.text = scriptScore.P3LevelScoreApple.ToString();
            playerWinTxt.text = "P3 WIN";
        }
        else
        {
            scoreText.text = scriptScore.P4LevelScoreApple.ToString();
            playerWinTxt.text = "P4 WIN";
        }
    }
}
