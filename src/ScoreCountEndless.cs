/*
 * Counts apples in endless play and lights a star each time a threshold in scoreToStar is reached.
 * Offline, AddAppleEndless updates the UI locally. In online co-op it adds to the Photon player
 * score and sends the same update to everyone by RPC. In vs mode it refreshes the per-player
 * labels instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreCountEndless : Photon.MonoBehaviour {
	/// <summary>
	/// Static, so shared by every instance. Start zeroes both totals so nothing carries over from
	/// an earlier run.
	/// </summary>
	public static int LevelScoreApple = 0;
	public static int LevelScoreGoldApple;
	public int[] scoreToStar;
	private int starCount;
	public static int[] scoreProcent;
	public Text txtAppleScore;
	public Image imgScoreProgressBar;
	public GameObject[] starsObj;

	private AudioSource audioScr;

	public AudioClip getApple;
	public AudioClip killBlob;

	[Header("Opcje dla online")]
	public bool scoreNet;
	public bool vsMode;
	public Text[] playersScore;

	PhotonView photonView;

	void Start () {
		audioScr = GetComponent<AudioSource> ();

		if (!vsMode) {
			// Shows the first threshold, since starCount starts at 0.
			txtAppleScore.text = 0 + " / " + scoreToStar [starCount];
		}

		LevelScoreGoldApple = 0;
		LevelScoreApple = 0;

		if (scoreNet)
			photonView = GetComponent<PhotonView> ();
	}

	// JAbłko w trybie endless
	public void AddAppleEndless(int appleAmount)
	{
		if (!scoreNet) {
			AddAppleEndlessLocal (appleAmount);
			audioScr.PlayOneShot (getApple);
		} else {
			// The player's network score is raised before any RPC goes out.
			PhotonNetwork.player.AddScore (appleAmount);

			if (!vsMode) {
				photonView.RPC ("AddAppleEndlessAll", PhotonTargets.All, appleAmount);
				playersScore [0].text = "x " + PhotonNetwork.player.GetScore ();
			} else {
				photonView.RPC ("ActualAllScore", PhotonTargets.All);
			}
			audioScr.PlayOneShot (getApple);
		}
	}

	public void AddAppleEndlessLocal(int appleAmount)
	{
		LevelScoreApple += appleAmount;
		// At most one star is lit per call. E.g. with thresholds {10,25,50}, going from 8 to 28
		// lights only star 0, and star 1 waits for the next apple.
		if (starCount < scoreToStar.Length && LevelScoreApple >= scoreToStar[starCount])
		{
			starsObj[starCount].SetActive(true);
			starCount++;
			imgScoreProgressBar.fillAmount = 0;
		}

		// Once the last threshold is reached, the bar shows the plain count, full and yellow.
		if (LevelScoreApple >= scoreToStar[scoreToStar.Length - 1])
		{
			txtAppleScore.text = LevelScoreApple.ToString();
			imgScoreProgressBar.fillAmount = 1;
			imgScoreProgressBar.color = Color.yellow;
		}
		else
		{
			txtAppleScore.text = LevelScoreApple + " / " + scoreToStar[starCount];
			imgScoreProgressBar.fillAmount = (float)LevelScoreApple / scoreToStar[starCount];
		}
	}

	[PunRPC]
	public void AddAppleEndlessAll(int appleAmount)
	{
		LevelScoreApple += appleAmount;
		// The RPC reaches all clients, the sender too, so online the sender's total also changes
		// only through this method.
		if (starCount < scoreToStar.Length && LevelScoreApple >= scoreToStar[starCount])
		{
			starsObj[starCount].SetActive(true);
			starCount++;
			imgScoreProgressBar.fillAmount = 0;
		}

		if (LevelScoreApple >= scoreToStar[scoreToStar.Length - 1])
		{
			txtAppleScore.text = LevelScoreApple.ToString();
			imgScoreProgressBar.fillAmount = 1;
			imgScoreProgressBar.color = Color.yellow;
		}
		else
		{
			txtAppleScore.text = LevelScoreApple + " / " + scoreToStar[starCount];
			imgScoreProgressBar.fillAmount = (float)LevelScoreApple / scoreToStar[starCount];
		}
	}

	[PunRPC]
	public void ActualAllScore()
	{
		foreach (PhotonPlayer p in PhotonNetwork.playerList) {
			// The label index is player ID minus 1, so IDs must run from 1 to playersScore.Length.
			playersScore [p.ID-1].text = "x " + p.GetScore ();
		}
	}
}
