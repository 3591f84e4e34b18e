/*
 * Counts the level's normal and gold apples and shows them in the HUD, either locally or, when
 * scoreNet is set, through PhotonNetwork. Locally, a pickup raises its count and turns the text
 * green once the maximum is reached. When networked, each player's score packs both counts as
 * normal apples times 100 plus gold apples, and RPCs redraw every player's texts. In team play
 * AddAppleAllTeam also raises the shared count, while vsMode only redraws. LosePoin removes part
 * of the local player's normal apples, and every client animates the loss.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class ScoreCount : MonoBehaviour
{
	public static ScoreCount instance;
	
	public int MaxLvlScoreApple;
	[HideInInspector]public int LevelScoreApple;

	public int MaxLvlScoreGoldApple;
	[HideInInspector]public int LevelScoreGoldApple;

	public static int[] scoreProcent;

	public Text txtAppleScore;
	public Text txtGoldAppleScore;


	public Text infoUItxtAppleScore;
	public Text infoUItxtGoldAppleScore;


	AudioSource audioScr;
	public AudioClip getApple;
	public AudioClip getGoldenApple;
	public AudioClip killBlob;

	[Header ("Opcje dla online")]
	public bool scoreNet;
	public bool vsMode;
	public Text[] playersScoreNormal;
	public Text[] playersScoreGold;
	PhotonView photonView;

	int norApp;
	int goldApp;

	public AudioClip losePoint;

	private void Awake()
	{
		instance = this;
	}


	void Start()
	{
		if (!vsMode)
		{
			txtGoldAppleScore.text = "x " + LevelScoreGoldApple.ToString() + System.Environment.NewLine + "/" + MaxLvlScoreGoldApple;
			txtAppleScore.text = "x " + LevelScoreApple.ToString() + System.Environment.NewLine + "/" + MaxLvlScoreApple;
		}

		audioScr = GetComponent<AudioSource>();

		if (scoreNet)
		{
			photonView = GetComponent<PhotonView>();
		}
		else
		{
			infoUItxtAppleScore.text = "x " + MaxLvlScoreApple.ToString();
			infoUItxtGoldAppleScore.text = "x " + MaxLvlScoreGoldApple.ToString();
		}
		
	}


	public void AddGoldApple()
	{
		if (!scoreNet)
		{
			LevelScoreGoldApple = LevelScoreGoldApple + 1;
			txtGoldAppleScore.text = "x " + LevelScoreGoldApple.ToString() + System.Environment.NewLine + "/" + MaxLvlScoreGoldApple;


			if (LevelScoreGoldApple >= MaxLvlScoreGoldApple)
			{
				txtGoldAppleScore.color = Color.green;
			}
		}
		else
		{
			ScoreExtensions.AddScore(PhotonNetwork.player, 1);
			if (!vsMode)
			{
				photonView.RPC("AddAppleAllTeam", PhotonTargets.All, false);
			}
			else
			{
				photonView.RPC("ActualAllScore", PhotonTargets.All);
			}
		}

		audioScr.PlayOneShot(getGoldenApple);
	}

	public void AddApple()
	{
		if (!scoreNet)
		{
			LevelScoreApple = LevelScoreApple + 1;
			txtAppleScore.text = "x " + LevelScoreApple.ToString() + System.Environment.NewLine + "/" + MaxLvlScoreApple;

			if (LevelScoreApple >= MaxLvlScoreApple)
			{
				txtAppleScore.color = Color.green;
			}

		}
		else
		{
			// A normal apple adds 100 and a gold apple adds 1, which keeps both counts in a single
			// score.
			ScoreExtensions.AddScore(PhotonNetwork.player, 100);
			if (!vsMode)
			{
				photonView.RPC("AddAppleAllTeam", PhotonTargets.All, true);
			}
			else
			{
				photonView.RPC("ActualAllScore", PhotonTargets.All);
			}
		}
		audioScr.PlayOneShot(getApple);
		
	}

	[PunRPC]
	public void ActualAllScore()
	{

		foreach (PhotonPlayer player in PhotonNetwork.playerList)
		{
			// A score of 1203 decodes to goldApp 3 and norApp (1203 - 3) / 100 = 12; the split
			// holds while gold apples stay below 100.
			goldApp = ScoreExtensions.GetScore(player)%100;
			norApp = (ScoreExtensions.GetScore(player) % 1000000 - goldApp)/100;

			// Slots are indexed by player.ID - 1, so IDs must run from 1 up to the array lengths.
			playersScoreNormal[player.ID-1].text = "x " + norApp;
			playersScoreGold[player.ID - 1].text = "x " + goldApp;

		
		}

	}

	[PunRPC]
	public void AddAppleAllTeam(bool appleNormal)
    {
		if (appleNormal)
		{
			LevelScoreApple = LevelScoreApple + 1;
			txtAppleScore.text = "x " + LevelScoreApple.ToString() + System.Environment.NewLine + "/" + MaxLvlScoreApple;

			if (LevelScoreApple >= MaxLvlScoreApple)
			{
				txtAppleScore.color = Color.green;
			}

		}
		else
		{
			LevelScoreGoldApple = LevelScoreGoldApple + 1;
			txtGoldAppleScore.text = "x " + LevelScoreGoldApple.ToString() + System.Environment.NewLine + "/" + MaxLvlScoreGoldApple;


			if (LevelScoreGoldApple >= MaxLvlScoreGoldApple)
			{
				txtGoldAppleScore.color = Color.green;
			}
		}

		foreach (PhotonPlayer player in PhotonNetwork.playerList)
		{

			goldApp = ScoreExtensions.GetScore(player) % 100;
			norApp = (ScoreExtensions.GetScore(player) % 1000000 - goldApp) / 100;

			playersScoreNormal[player.ID - 1].text = "x " + norApp;
			playersScoreGold[player.ID - 1].text = "x " + goldApp;

		}
	}

	

	public void LosePoin()
    {
		int[] countAndId = new int[2];

		goldApp = ScoreExtensions.GetScore(PhotonNetwork.player) % 100;
		norApp = (ScoreExtensions.GetScore(PhotonNetwork.player) % 1000000 - goldApp) / 100;

		// Takes away a twentieth of the normal apples, rounded down, but at least one when any are
		// held: 45 apples lose 2, 7 lose 1 and 0 lose 0.
		countAndId[0] = norApp / 20;

		if (countAndId[0] < 1 && norApp > 0)
			countAndId[0] = 1;

		countAndId[1] = PhotonNetwork.player.ID;

		ScoreExtensions.SetScore(PhotonNetwork.player, (norApp - countAndId[0]) * 100 + goldApp);

		// Receivers read only the first element of the array; the player ID is sent as its own
		// argument.
		photonView.RPC("SendLosePoint", PhotonTargets.All, countAndId, PhotonNetwork.player.ID);
    }


	[PunRPC]
	void SendLosePoint(int[] count, int playerID)
    {
		StartCoroutine(LosePlayerPoint(count[0], playerID));
    }

	public IEnumerator LosePlayerPoint(int count,int playerID)
    {
		// The full loss is subtracted at once, and the loop below counts the text down one apple
		// every 0.1 s: with 30 left after losing 3, it shows 32, 31 and then 30.
		LevelScoreApple = LevelScoreApple - count;


		foreach (PhotonPlayer player in PhotonNetwork.playerList)
		{
			if (player.ID == playerID)
			{
				goldApp = ScoreExtensions.GetScore(player) % 100;
				norApp = (ScoreExtensions.GetScore(player) % 1000000 - goldApp) / 100;

				playersScoreNormal[playerID - 1].color = Color.red;
				playersScoreNormal[playerID - 1].text = "x " + norApp;

				playersScoreGold[playerID - 1].text = "x " + goldApp;
			}

		}
             


		for (int i = 0; i < count; i++)
		{
			audioScr.PlayOneShot(losePoint);
			txtAppleScore.text = "x " + (LevelScoreApple+(count- (i + 1)) ) .ToString() + System.Environment.NewLine + "/" + MaxLvlScoreApple;
			yield return new WaitForSeconds(0.1f);
		}

		// The red highlight lasts exactly as long as the countdown.
		playersScoreNormal[playerID - 1].color = Color.white;

		// The green colour from reaching the maximum is cleared only if the count has fallen below
		// it.
		if (LevelScoreApple < MaxLvlScoreApple)
		{
			txtAppleScore.color = Color.white;
		}

	}


	public void KillSound()
    {
		audioScr.PlayOneShot(killBlob);
	}
}
