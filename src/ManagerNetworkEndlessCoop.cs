/*
 * Runs the end of a networked endless co-op level. When the local player finishes, PlayerEnd stops
 * the timer, publishes its time and playerEnd as Photon custom properties and sends SendDie to the
 * master client, whose CheckAllPlayerEnd sends ScoreEndCheckAll to everyone once all players have
 * finished; a disconnect triggers the same recount. ScoreEndCheckAll fills the per-player summary
 * and starts LerpingScore, which animates the team apple total and bars and stores a new record in
 * SaveData. endLevelNet keeps the end sequence from starting twice on a client.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ManagerNetworkEndlessCoop : Photon.MonoBehaviour {
	public static ManagerNetworkEndlessCoop instance;
	bool endLevelNet;
	public GameObject endEndlessUI;
	public GameObject[] starsAllUI;
	public GameObject[] starsSummary;
	public Text scoreTextAll;
	public GameObject endCameSeeOtherPlayer;
	public static int bestScoreAppleEndless1;
	public GameObject[] playerAvatars;
	public Image recordBar;
	public Image currentBar;
	public GameObject newScoreGO;
	public GameObject[] plaEndEndlessUI;
	public Text[] pScoreTextEnd;
	public Text[] pNameTextEnd;
	public Text[] pTimeTextEnd;
	float setne ;
	float seconds;
	float minutes;
	public float recordMMssSS;
	float actualMMssSS;
	float tempActTime;

	public GameObject playerEndText;
	public int scorePlayerEnd;


	void Awake(){
		instance = this;
	}

	void Start () {
	}

	[PunRPC]
	 public void ScoreEndCheckAll(){
		// Set on every client, so later SendDie calls or disconnect callbacks here cannot start
		// the end again.
		endLevelNet = true;
		GameObject.Find("Clouds").GetComponentInChildren<AudioSource>().mute = true;
		endCameSeeOtherPlayer.SetActive(false);
		// Copies which star icons are lit in the level UI onto the summary stars.
		starsSummary[0].SetActive(starsAllUI[0].active);
		starsSummary[1].SetActive(starsAllUI[1].active);
		starsSummary[2].SetActive(starsAllUI[2].active);

		PlayerEndScoreTab();
		StartCoroutine(LerpingScore());

	}

	void SetActivePlayerAvatars(int active){
		for (int i = 0; i < active; i++)
		{
			playerAvatars[i].SetActive(true);
		}
	}

	 /// <summary>
	 /// Shows the per-player table for 1.5 seconds, then switches to the team summary and counts
	 /// the score up from 0 over 1.5 seconds while recordBar fills in 1 second and then stays full
	 /// because Mathf.Lerp clamps. If newScoreGO is already active the current bar fills to 1,
	 /// otherwise toward the score divided by the stored record.
	 /// </summary>
	 public IEnumerator LerpingScore()
    {
        float time = 1.5f;
        float elapsedTime = 0;
		scoreTextAll.text = "x" + 0;
		yield return new WaitForSeconds(1.5f);
		plaEndEndlessUI[0].transform.parent.gameObject.SetActive(false);
		endEndlessUI.SetActive(true);
        while (elapsedTime <= time)
        {
            scoreTextAll.text = "x" + Mathf.RoundToInt(Mathf.Lerp(0, ScoreCountEndless.LevelScoreApple, elapsedTime/time));
			recordBar.fillAmount = Mathf.Lerp(0, 1, elapsedTime/1f);
			if (!newScoreGO.active){
				currentBar.fillAmount = Mathf.Lerp(0, ScoreCountEndless.LevelScoreApple / SaveData.staUseGameData.multiCoopRecord, elapsedTime/time);
			}
			else{
				currentBar.fillAmount = Mathf.Lerp(0, 1 , elapsedTime/time);
			}
            elapsedTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();

        }
		        scoreTextAll.text = "x" + ScoreCountEndless.LevelScoreApple;
				// The record and the new-score marker change only after the animation, so the bars
				// animate against the old record.
				if(ScoreCountEndless.LevelScoreApple>SaveData.staUseGameData.multiCoopRecord){
					SaveData.staUseGameData.multiCoopRecord = ScoreCountEndless.LevelScoreApple;
					newScoreGO.SetActive(true);
				}
    }


	/// <summary>
	/// Each row is picked by the player's Photon ID rather than list position, so the UI arrays
	/// need a slot for every ID in use.
	/// </summary>
	public void PlayerEndScoreTab(){
		for (int i = 0; i < PhotonNetwork.playerList.Length; i++)
		{
			int id = PhotonNetwork.playerList[i].ID;
			plaEndEndlessUI[id].SetActive(true);


			pScoreTextEnd[id].text = " x " + PhotonNetwork.playerList[i].GetScore();
			pNameTextEnd[id].text =  PhotonNetwork.playerList[i].NickName;
			
            tempActTime = (float)PhotonNetwork.playerList[i].customProperties["time"];
        	// The time is packed as MMSSss digits. Example: 12345 gives setne 45, seconds (2345 -
        	// 45) / 100 = 23, minutes (12345 - 2345) / 10000 = 1, shown as 1:23:45.
        	setne = tempActTime % 100;
        	seconds = ((tempActTime % 10000) - setne) / 100;
        	minutes = ((tempActTime % 1000000) - ((seconds * 100) + setne)) / 10000;
        	actualMMssSS = (minutes * 10000) + (seconds * 100) + (setne);
			pTimeTextEnd[id].text = (minutes + ":" + seconds + ":" + setne);
		}
		plaEndEndlessUI[0].transform.parent.gameObject.SetActive(true);
	}

	[PunRPC]
	void SendDie(){
        if (!endLevelNet)
        CheckAllPlayerEnd();
	}


	public void PlayerEnd()
	{
		playerEndText.SetActive(true);
		endCameSeeOtherPlayer.SetActive(true);
		LevelTimerNet.instance.paused = true;
		// Packs the timer into one number, minutes * 10000 + seconds * 100 + hundredths, which
		// PlayerEndScoreTab unpacks.
		float actualMMssSS = (LevelTimerNet.instance.minutes * 10000) + (LevelTimerNet.instance.seconds * 100) + (LevelTimerNet.instance.setne);
		ExitGames.Client.Photon.Hashtable hash = new ExitGames.Client.Photon.Hashtable();
		hash.Add("time", actualMMssSS);
		hash.Add("playerEnd", true);
		PhotonNetwork.player.SetCustomProperties(hash);

		// Only the master client counts finished players.
		photonView.RPC("SendDie", PhotonTargets.MasterClient);
	}
	public void CheckAllPlayerEnd()
	{
		//licze czy wszyscy gracze maja parametr playerEnd na true;
		scorePlayerEnd = 0;
		foreach (var player in PhotonNetwork.playerList)
		{
			// Every player must already have set playerEnd, as the property is cast straight to
			// bool.
			if ((bool)player.customProperties["playerEnd"]){
				scorePlayerEnd++;
			}
		}
		// Compared with the room's current player count, so a player leaving lowers the target,
		// which is why OnPhotonPlayerDisconnected recounts.
		if(scorePlayerEnd>= PhotonNetwork.room.PlayerCount){
			endLevelNet = true;
		photonView.RPC("ScoreEndCheckAll",PhotonTargets.All);
		}
	}

	public void OnPhotonPlayerDisconnected(PhotonPlayer player)
	{

        if (PhotonNetwork.isMasterClient)
        {
            // On the master client a departing player causes a room property write of 8000 before
            // the recount.
            UpdateTTLs(8000);
            if (!endLevelNet){
                CheckAllPlayerEnd();
            }

        }
	}



    public void UpdateTTLs(int playerTTL)
    {
        ExitGames.Client.Photon.Hashtable props = new ExitGames.Client.Photon.Hashtable(2);
        props.Add((byte)246, playerTTL);
        PhotonNetwork.networkingPeer.OpSetPropertiesOfRoom(props);
    }
}
