/*
 * Runs the end of a networked cooperative level over Photon. PlayerEnd on a finishing client asks
 * the master, through SendDie, to run CheckAllPlayerEnd. Once every player in the room is flagged
 * as ended, the master decides win or loss from the playerLose properties and broadcasts
 * ScoreEndCheckAll. Each client then shows per-player results. Two seconds later it shows either
 * the loss panel or the team result with up to three stars, saving the best star count for
 * nrCurrentLevel.
 */
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.UI;

public class ManagerNetworkNormalCoop : Photon.MonoBehaviour
{
    public static ManagerNetworkNormalCoop instance;
    /// <summary>
    /// Index into the saved best-star data for this level.
    /// </summary>
    public int nrCurrentLevel;

    private int maxLvlScoreApple;
    private int maxLvlScoreGoldApple;

    public GameObject playerEndText;
    public GameObject endCameSeeOtherPlayer;

    public GameObject endUITeam;
    public GameObject endUILoseTeam;

    private bool endLevelNet;

    public Text appleTeamScoreTxt;
    public Text goldAppleTeamScoreTxt;
    public Text timeTeamScoreTxt;
    private float setne;
    private float seconds;
    private float minutes;
    /// <summary>
    /// Target time packed as minutes*10000 + seconds*100 + setne; finishing strictly faster earns a
    /// star.
    /// </summary>
    public float recordMMssSS;
    private float actualMMssSS;

    /// <summary>
    /// Level info texts: 0 and 1 show the apple and gold apple targets, 2 the record time, and 3
    /// and 4 start as zero counters against those targets.
    /// </summary>
    public Text[] levInfoAppNoAppGoTime;
    public GameObject[] stars;
    private int currentStars;
    private int bestStars;

    private int scorePlayerEnd;
    private int scorePlayerWin;

    public GameObject[] plaEndUI;
    public Text[] pScoreTextEnd;
    public Text[] pScoreGoldTextEnd;
    public Text[] pNameTextEnd;
    public Text[] pTimeTextEnd;
    private float tempActTime;
    /// <summary>
    /// Largest packed finish time among all players, found in PlayerEndScoreTab and used as the
    /// team's time.
    /// </summary>
    private float lastPlayerTime;


    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        SaveData.staUseGameData.multiPlayerEndLevel = false;

        maxLvlScoreApple = ScoreCount.instance.MaxLvlScoreApple;
        maxLvlScoreGoldApple = ScoreCount.instance.MaxLvlScoreGoldApple;
        levInfoAppNoAppGoTime[0].text = "x" + maxLvlScoreApple;
        levInfoAppNoAppGoTime[1].text = "x" + maxLvlScoreGoldApple;
        levInfoAppNoAppGoTime[3].text = "x 0" + System.Environment.NewLine + "/" + maxLvlScoreApple;
        levInfoAppNoAppGoTime[4].text = "x 0" + System.Environment.NewLine + "/" + maxLvlScoreGoldApple;

        // Record time uses the same MMSSss packing; minutes, seconds and hundredths are zero padded
        // here.
        setne = recordMMssSS % 100;
        seconds = ((recordMMssSS % 10000) - setne) / 100;
        minutes = ((recordMMssSS % 1000000) - ((seconds * 100) + setne)) / 10000;

        string tempSec = (seconds < 10) ? "0" + seconds : "" + seconds;
        string tempMin = (minutes < 10) ? "0" + minutes : "" + minutes;

        levInfoAppNoAppGoTime[2].text = tempMin + ":" + tempSec + ":" + ((setne < 10) ? "0" + setne : "" + setne);
    }


    [PunRPC]
    public void ScoreEndCheckAll(bool winLevel)
    {
        endLevelNet = true;

        // wyciez dzwiek z chmurki
        GameObject.Find("Clouds").GetComponentInChildren<AudioSource>().mute = true;

        LevelTimerNet.instance.paused = true;
        endCameSeeOtherPlayer.SetActive(false);
        playerEndText.SetActive(false);

        PlayerEndScoreTab();
        // After two seconds of showing the per-player table, Invoke calls EndLevel or LoseLevel by
        // name.
        if (winLevel == true)
            Invoke("EndLevel", 2);
        else
            Invoke("LoseLevel", 2);
    }

    public void EndLevel()
    {
        plaEndUI[0].transform.parent.gameObject.SetActive(false);

        ShowFinalScore();

        endUITeam.SetActive(true);
    }

    public void LoseLevel()
    {
        plaEndUI[0].transform.parent.gameObject.SetActive(false);
        endUILoseTeam.SetActive(true);
    }

    /// <summary>
    /// Needs lastPlayerTime from PlayerEndScoreTab. Star 2 is for beating the record time, star 1
    /// for reaching the apple target and star 0 for the gold apple target; currentStars counts them
    /// from 0 to 3 and is saved only if it beats the stored best.
    /// </summary>
    private void ShowFinalScore()
    {
        setne = lastPlayerTime % 100;
        seconds = ((lastPlayerTime % 10000) - setne) / 100;
        minutes = ((lastPlayerTime % 1000000) - ((seconds * 100) + setne)) / 10000;

        timeTeamScoreTxt.text = minutes + ":" + seconds + ":" + setne;

        actualMMssSS = lastPlayerTime;
        if (actualMMssSS < recordMMssSS)
        {
            ShowStar(2);
            currentStars++;
        }

        appleTeamScoreTxt.text = "x " + ScoreCount.instance.LevelScoreApple;
        if (ScoreCount.instance.LevelScoreApple >= maxLvlScoreApple)
        {
            ShowStar(1);
            currentStars++;
        }

        goldAppleTeamScoreTxt.text = "x " + ScoreCount.instance.LevelScoreGoldApple;
        if (ScoreCount.instance.LevelScoreGoldApple >= maxLvlScoreGoldApple)
        {
            ShowStar(0);
            currentStars++;
        }

        bestStars = SaveData.staUseGameData.lvlMultiNormalCoopBestStars[nrCurrentLevel];
        if (bestStars < currentStars)
        {
            SaveData.staUseGameData.lvlMultiNormalCoopBestStars[nrCurrentLevel] = currentStars;
        }
    }

    private void ShowStar(int i)
    {
        stars[i].SetActive(true);
    }

    public void PlayerEndScoreTab()
    {
        for (int i = 0; i < PhotonNetwork.playerList.Length; i++)
        {
            int id = PhotonNetwork.playerList[i].ID;
            // Rows are indexed directly by Photon player ID.
            plaEndUI[id].SetActive(true);

            // The score packs both counts: 1203 gives goldApples = 1203 % 100 = 3 and apples =
            // (1203 - 3) / 100 = 12.
            int goldApples = ScoreExtensions.GetScore(PhotonNetwork.playerList[i]) % 100;
            int apples = ((ScoreExtensions.GetScore(PhotonNetwork.playerList[i]) % 10000) - goldApples) / 100;

            pScoreTextEnd[id].text = " x " + apples;
            pScoreGoldTextEnd[id].text = " x " + goldApples;
            pNameTextEnd[id].text = PhotonNetwork.playerList[i].NickName;

            tempActTime = (float)PhotonNetwork.playerList[i].customProperties["time"];
            setne = tempActTime % 100;
            seconds = ((tempActTime % 10000) - setne) / 100;
            minutes = ((tempActTime % 1000000) - ((seconds * 100) + setne)) / 10000;

            pTimeTextEnd[id].text = minutes + ":" + seconds + ":" + setne;

            // Keeps the latest finish, so the team time is the time of the last player to finish.
            if (tempActTime > lastPlayerTime)
            {
                lastPlayerTime = tempActTime;
            }
        }
        plaEndUI[0].transform.parent.gameObject.SetActive(true);
    }

    [PunRPC]
    void SendDie()
    {
        if (!endLevelNet)
        CheckAllPlayerEnd();
    }

    public void PlayerEnd()
    {
        playerEndText.SetActive(true);
        endCameSeeOtherPlayer.SetActive(true);

        // wysłanie do klienta głownego, zeby sprawdził czy všyscy dogali co by zakonczyc plansze
        photonView.RPC("SendDie", PhotonTargets.MasterClient);
    }

    /// <summary>
    /// Master-side check; each listed player must carry bool playerEnd and playerLose properties
    /// for the casts.
    /// </summary>
    public void CheckAllPlayerEnd()
    {
        scorePlayerEnd = 0;
        foreach (PhotonPlayer p in PhotonNetwork.playerList)
        {
            if ((bool)p.customProperties["playerEnd"])
            {
                scorePlayerEnd++;
            }
        }
        if (scorePlayerEnd >= PhotonNetwork.room.PlayerCount)
        {
            // Set here as well as in ScoreEndCheckAll, so a disconnect handled right after this
            // point cannot broadcast a second result.
            endLevelNet = true;

            bool winLevel = true;

            // sprawdzanie wśyćkich połączonych graczy czy żaden nie przegrał
            foreach (PhotonPlayer p in PhotonNetwork.playerList)
            {
                // A single player with playerLose set to true makes the whole team lose.
                if ((bool)p.customProperties["playerLose"])
                {
                    winLevel = false;
                    break;
                }
            }
            photonView.RPC("ScoreEndCheckAll", PhotonTargets.All, winLevel);
        }
    }

    /// <summary>
    /// When a player leaves, the master sends a room property update and rechecks the end condition
    /// for the remaining players.
    /// </summary>
    public void OnPhotonPlayerDisconnected(PhotonPlayer player)
    {
        if (PhotonNetwork.isMasterClient)
        {

            UpdateTTLs(8000);

            if (!endLevelNet) // w przypadku wyjścia gracza przed ENDem
                CheckAllPlayerEnd();


        }
    }

    public void UpdateTTLs(int playerTTL)
    {
        Hashtable roomPropertiesToSet = new Hashtable(2);

        roomPropertiesToSet.Add((byte)246, playerTTL);

        PhotonNetwork.networkingPeer.OpSetPropertiesOfRoom(roomPropertiesToSet);
    }

}
