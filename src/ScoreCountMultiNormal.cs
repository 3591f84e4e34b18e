/*
 * Counts apples and golden apples per player in a local multiplayer level. AddAppleMulti plays the
 * pickup sound, raises that player's counter and text, and in co-op mode also raises the team
 * total and shows it against the level maximum, turning it green once reached. The four player
 * branches are the same apart from the text fields they update. audioScr is fetched in Start, so
 * AddAppleMulti must not run before then.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreCountMultiNormal : MonoBehaviour {
	public bool MultiCoop;

	/// <summary>
	/// Target totals for the team display; reaching or passing them turns the team text green.
	/// </summary>
	public int MaxLvlScoreApple; //all
	public int MaxLvlScoreGoldApple; //all
	public Text TeamtxtAppleScore; //all
	public Text TeamtxtGoldAppleScore; //all
	[HideInInspector]public int TeamAppleScore; //all
	[HideInInspector]public int TeamGoldAppleScore; //all

	public Text P1txtAppleScore; //all
	public Text P1txtGoldAppleScore; //all
	public Text P2txtAppleScore; //all
	public Text P2txtGoldAppleScore; //all
	public Text P3txtAppleScore; //all
	public Text P3txtGoldAppleScore; //all
	public Text P4txtAppleScore; //all
	public Text P4txtGoldAppleScore; //all

	AudioSource audioScr;
	public AudioClip getApple;
	public AudioClip getGoldenApple;


	/// <summary>
	/// Indexed by player number minus one, so index 0 is player 1.
	/// </summary>
	public int[] PLevelScoreApple = new int[4];
	public int[] PLevelScoreGoldApple = new int[4];

	void Start () {
		audioScr = GetComponent<AudioSource>();
	}

	/// <summary>
	/// playerNr is 1-based and only 1 to 4 are handled; any other value changes nothing and plays
	/// no sound.
	/// </summary>
	public void AddAppleMulti(bool goldApple,int playerNr){
		if (playerNr == 1){
			if (!goldApple)
			{
				audioScr.PlayOneShot(getApple);
				++PLevelScoreApple[playerNr - 1];
				P1txtAppleScore.text = "x " + PLevelScoreApple[playerNr - 1];

				if(MultiCoop){
					TeamAppleScore++;
					// The team text shows the count, a line break, then a slash and the maximum,
					// for example x 7 above /10.
					TeamtxtAppleScore.text = "x " + TeamAppleScore +  System.Environment.NewLine +"/" + MaxLvlScoreApple;
					if(TeamAppleScore>=MaxLvlScoreApple){
						TeamtxtAppleScore.color = Color.green ;
					}
				}
			}
			else
			{
				audioScr.PlayOneShot(getGoldenApple);
				// Golden apples use their own sound and separate per-player and team counters.
				++PLevelScoreGoldApple[playerNr - 1];
				P1txtGoldAppleScore.text = "x " + PLevelScoreGoldApple[playerNr - 1];
				if(MultiCoop){
					TeamGoldAppleScore++;
					TeamtxtGoldAppleScore.text = "x " + TeamGoldAppleScore +  System.Environment.NewLine + "/" + MaxLvlScoreGoldApple;
					if(TeamGoldAppleScore>=MaxLvlScoreGoldApple){
						TeamtxtGoldAppleScore.color = Color.green ;
					}
				}
			}
		}
		else if (playerNr == 2)
		{
			if (!goldApple)
			{		
				audioScr.PlayOneShot(getApple);
				++PLevelScoreApple[playerNr - 1];
				P2txtAppleScore.text = "x " + PLevelScoreApple[playerNr - 1];
				if(MultiCoop){
					TeamAppleScore++;
					TeamtxtAppleScore.text = "x " + TeamAppleScore +  System.Environment.NewLine + "/" + MaxLvlScoreApple;
					if(TeamAppleScore>=MaxLvlScoreApple){
						TeamtxtAppleScore.color = Color.green ;
					}
				}
			}
			else
			{
				audioScr.PlayOneShot(getGoldenApple);
				++PLevelScoreGoldApple[playerNr - 1];
				P2txtGoldAppleScore.text = "x " + PLevelScoreGoldApple[playerNr - 1];
				if(MultiCoop){
					TeamGoldAppleScore++;
					TeamtxtGoldAppleScore.text = "x " + TeamGoldAppleScore +  System.Environment.NewLine + "/" + MaxLvlScoreGoldApple;
					if(TeamGoldAppleScore>=MaxLvlScoreGoldApple){
						TeamtxtGoldAppleScore.color = Color.green ;
					}
				}
			}
		}
		else if (playerNr == 3)
		{
			if (!goldApple)
			{
				audioScr.PlayOneShot(getApple);
				++PLevelScoreApple[playerNr - 1];
				P3txtAppleScore.text = "x " + PLevelScoreApple[playerNr - 1];
				if(MultiCoop){
					TeamAppleScore++;
					TeamtxtAppleScore.text = "x " + TeamAppleScore +  System.Environment.NewLine + "/" + MaxLvlScoreApple;
					if(TeamAppleScore>=MaxLvlScoreApple){
						TeamtxtAppleScore.color = Color.green ;
					}
				}
			}
			else
			{
				audioScr.PlayOneShot(getGoldenApple);
				++PLevelScoreGoldApple[playerNr - 1];
				P3txtGoldAppleScore.text = "x " + PLevelScoreGoldApple[playerNr - 1];
				if(MultiCoop){
					TeamGoldAppleScore++;
					TeamtxtGoldAppleScore.text = "x " + TeamGoldAppleScore +  System.Environment.NewLine + "/" + MaxLvlScoreGoldApple;
					if(TeamGoldAppleScore>=MaxLvlScoreGoldApple){
						TeamtxtGoldAppleScore.color = Color.green ;
					}
				}
			}
		}
		else if (playerNr == 4)
		{
			if (!goldApple)
			{
				audioScr.PlayOneShot(getApple);
				++PLevelScoreApple[playerNr - 1];
				P4txtAppleScore.text = "x " + PLevelScoreApple[playerNr - 1];
				if(MultiCoop){
					TeamAppleScore++;
					TeamtxtAppleScore.text = "x " + TeamAppleScore +  System.Environment.NewLine + "/" + MaxLvlScoreApple;
					if(TeamAppleScore>=MaxLvlScoreApple){
						TeamtxtAppleScore.color = Color.green ;
					}
				}
			}
			else
			{
				audioScr.PlayOneShot(getGoldenApple);
				++PLevelScoreGoldApple[playerNr - 1];
				P4txtGoldAppleScore.text = "x " + PLevelScoreGoldApple[playerNr - 1];
				// Team totals are shared by all four branches, so a pickup by any player raises
				// the same counter.
				if(MultiCoop){
					TeamGoldAppleScore++;
					TeamtxtGoldAppleScore.text = "x " + TeamGoldAppleScore +  System.Environment.NewLine + "/" + MaxLvlScoreGoldApple;
					if(TeamGoldAppleScore>=MaxLvlScoreGoldApple){
						TeamtxtGoldAppleScore.color = Color.green ;
					}
				}
			}
		}
	}
}
