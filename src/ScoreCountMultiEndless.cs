/*
 * Counts apples per player in an endless multiplayer round and, in coop mode, tracks the combined
 * total against star thresholds. AddAppleEndless adds to one player's count and to the shared
 * total, updates that player's label, runs the star check when CoopEndless is set and plays the
 * pickup sound. ScoreCoopEndless lights the next star whenever the total reaches the current
 * threshold, then redraws the combined label and progress bar.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

using UnityEngine.UI;

public class ScoreCountMultiEndless : MonoBehaviour {
	public int P1LevelScoreApple;
	public int P2LevelScoreApple, P3LevelScoreApple, P4LevelScoreApple;
	public Text P1txtAppleScore;
	public Image P1imgScoreProgressBar;
	public Text P2txtAppleScore;
	public Image P2imgScoreProgressBar;
	
	public Text P3txtAppleScore;
	public Image P3imgScoreProgressBar;
	
	public Text P4txtAppleScore;
	public Image P4imgScoreProgressBar;

	AudioSource audioScr;
	public  AudioClip getApple, killBlob;

	public bool CoopEndless;
	/// <summary>
	/// The thresholds are read in order, and the last entry is treated as the final goal.
	/// </summary>
	public int [] scoreToStar;
	public int AllLevelScoreApple;
	int starCount;
	public static int[] scoreProcent; // LUB public static int gold silver bronze
	public Text AlltxtAppleScore;
	public Image AllimgScoreProgressBar;
	public GameObject[] starsObj;

	// Use this for initialization
	void Start () {
		audioScr = GetComponent<AudioSource>();
		if(getApple == null) {
			getApple = Resources.Load("Sound/GetApple") as AudioClip;
		}
		if(CoopEndless)
			AlltxtAppleScore.text = "" + 0 + " / " +scoreToStar[starCount];
	}
	
	/// <summary>
	/// A playerNr outside 1 to 4 changes no count, but the star check and the sound still run.
	/// </summary>
	public void AddAppleEndless(int appleAmount, int playerNr) {
		switch(playerNr) {
			case 1:
				P1LevelScoreApple += appleAmount;
				P1txtAppleScore.text ="x " + P1LevelScoreApple.ToString();
				AllLevelScoreApple += appleAmount;
				break;
			case 2:
				P2LevelScoreApple += appleAmount;
				P2txtAppleScore.text ="x " + P2LevelScoreApple.ToString();
				AllLevelScoreApple += appleAmount;
				break;
			case 3:
				P3LevelScoreApple += appleAmount;
				P3txtAppleScore.text ="x " + P3LevelScoreApple.ToString();
				AllLevelScoreApple += appleAmount;
				break;
			case 4:
				P4LevelScoreApple += appleAmount;
				P4txtAppleScore.text ="x " + P4LevelScoreApple.ToString();
				AllLevelScoreApple += appleAmount;
				break;
		}
		if(CoopEndless)
			ScoreCoopEndless();
		audioScr.PlayOneShot(getApple);
	}

	public void ScoreCoopEndless() {
		// Lights at most one star per call. With thresholds 10 and 20, a total that jumps from 5
		// to 25 lights only the first star on that call.
		if(starCount < scoreToStar.Length) {
			if(AllLevelScoreApple >= scoreToStar[starCount]) {
				starsObj[starCount].SetActive(true);
				starCount++;
				AllimgScoreProgressBar.fillAmount = 0;
			}
		}
		if(AllLevelScoreApple >= scoreToStar[scoreToStar.Length-1]){
			AlltxtAppleScore.text = "" + AllLevelScoreApple;	
			AllimgScoreProgressBar.fillAmount = 1;
			AllimgScoreProgressBar.color = Color.yellow;
		}
		else{
			AlltxtAppleScore.text = "" + AllLevelScoreApple + " / " +scoreToStar[starCount];	
			// Shows progress toward the next threshold: 5 apples against 10 gives a fill of 0.5.
			AllimgScoreProgressBar.fillAmount = (float)AllLevelScoreApple / (float)scoreToStar[starCount];
		}
	}
}
