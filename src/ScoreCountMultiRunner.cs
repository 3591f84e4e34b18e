/*
 * Counts normal and golden apples for each player in a runner round. Each count is shown over the
 * level maximum, and the matching pickup sound plays.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

using UnityEngine.UI;

public class ScoreCountMultiRunner : MonoBehaviour {
	public int MaxLvlScoreApple, MaxLvlScoreGoldApple;
	public int P1LevelScoreApple;
	public int P2LevelScoreApple, P3LevelScoreApple, P4LevelScoreApple;
	public int P1LevelScoreGoldApple;
	public int P2LevelScoreGoldApple, P3LevelScoreGoldApple, P4LevelScoreGoldApple;
	public Text P1txtAppleScore, P1txtGoldAppleScore;
	public Text P2txtAppleScore, P2txtGoldAppleScore;
	public Text P3txtAppleScore, P3txtGoldAppleScore;
	public Text P4txtAppleScore, P4txtGoldAppleScore;

	AudioSource audioScr;
	public  AudioClip getApple, getGoldenApple;

	// Use this for initialization
	void Start () {
		audioScr = GetComponent<AudioSource>();
	}
	
	/// <summary>
	/// goldApple picks the counter, label and sound. The label reads, for example, "x 3", a new
	/// line, then "/10".
	/// </summary>
	public void AddAppleMulti(bool goldApple, int playerNr) {
		switch(playerNr) {
			case 1:
				if(!goldApple) {
					audioScr.PlayOneShot(getApple);
					P1LevelScoreApple ++;
					P1txtAppleScore.text ="x " + P1LevelScoreApple.ToString() + Environment.NewLine + "/" + MaxLvlScoreApple ;
				}else {
					audioScr.PlayOneShot(getGoldenApple);
					P1LevelScoreGoldApple ++;
					P1txtGoldAppleScore.text = "x " + P1LevelScoreGoldApple.ToString() + Environment.NewLine + "/" + MaxLvlScoreGoldApple;
				}
				break;
			case 2:
				if(!goldApple) {
					audioScr.PlayOneShot(getApple);
					P2LevelScoreApple ++;
					P2txtAppleScore.text ="x " + P2LevelScoreApple.ToString() + Environment.NewLine + "/" + MaxLvlScoreApple ;
				}else {
					audioScr.PlayOneShot(getGoldenApple);
					P2LevelScoreGoldApple ++;
					P2txtGoldAppleScore.text = "x " + P2LevelScoreGoldApple.ToString() + Environment.NewLine + "/" + MaxLvlScoreGoldApple;
				}
				break;
			case 3:
				// For players 3 and 4 only the plain apple label is rewritten from the stored
				// count; nothing is added and no sound plays.
				P3txtAppleScore.text = P3LevelScoreApple.ToString();
				break;
			case 4:
				P4txtAppleScore.text = P4LevelScoreApple.ToString();
				break;
		}
	}
}
