/*
 * Runs the end of a networked versus level and the star tally across levels. Each client that
 * finishes calls PlayerEnd, which asks the master through SendDie to count players whose
 * "playerEnd" property is true. Once that count reaches the room's player count, the master
 * broadcasts ScoreEndCheckAll. Every client then builds scoreBoardLevel from Photon scores and
 * properties and shows the per-level table and stars. Two seconds later, EndUIScoreAdd ranks
 * players by total stars, fills the podium, and writes the local total back to "scoreStar" for the
 * next level.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class ManagerNetworkNormalVS : Photon.MonoBehaviour
{
    public static ManagerNetworkNormalVS instance;

    public Text txtStarToWin;
    public GameObject playerEndText;
    int starToWin;

    /// <summary>
    /// True once the end sequence has begun; SendDie and the disconnect handler check it so
    /// ScoreEndCheckAll is not broadcast again.
    /// </summary>
    bool endLevelNet;
    public GameObject endGameUI;
    public GameObject endCameSeeOtherPlayer;
    public static int bestScoreAppleEndless1;

    /// <summary>
    /// These per-player UI arrays are indexed by Photon player ID minus one, so they need an
    /// element for every ID that can occur from 1 upward.
    /// </summary>
    public GameObject[] plaEndUI;
    public Text[] pScoreTextEnd;
    public Text[] pScoreGoldText;
    public Text[] pNameTextEnd;
    public Text[] pTimeTextEnd;
    /// <summary>
    /// Scratch values for splitting an encoded time in PlayerEndScoreTab.
    /// </summary>
    float setne;
    float seconds;
    float minutes;
    float tempActTime;
    /// <summary>
    /// Star icons per player ID 1 to 4; SchowStar turns on the first lvlStar entries of the array
    /// that matches a player's ID.
    /// </summary>
    public GameObject[] starObjP1;
    public GameObject[] starObjP2;
    public GameObject[] starObjP3;
    public GameObject[] starObjP4;
    private int scorePlayerEnd;
    /// <summary>
    /// One player's result: score and scoreGold are apple counts, lvlStar is the stars won this
    /// level, allStar is the running total, and place is the rank shown on the podium.
    /// </summary>
    public struct PlayerScore
    {
        public int score;
        public int scoreGold;
        public int allStar;
        public int lvlStar;
        public float time;
        public int playerNr;
        public int place;
        public string name;
        public int id;
    }
    /// <summary>
    /// scoreBoardLevel follows PhotonNetwork.playerList order; scoreBoardListEnd holds the same
    /// entries sorted by allStar for the podium.
    /// </summary>
    List<PlayerScore> scoreBoardLevel = new List<PlayerScore>();
    List<PlayerScore> scoreBoardListEnd = new List<PlayerScore>();

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        SaveData.staUseGameData.multiPlayerEndLevel = false;
        endLevelNet = false;
        // Cached here and later used as the denominator of the podium fill bars.
        starToWin = SaveData.staUseGameData.starToWin;
        txtStarToWin.gameObject.GetComponent<Translate>().SetStringNumber(starToWin, 0);
    }

    /// <summary>
    /// Runs on every client when the master broadcasts the end. ScoreCheckStar must fill
    /// scoreBoardLevel before PlayerEndScoreTab reads it. EndUIScoreAdd waits two seconds so the
    /// per-level table is visible before the podium replaces it.
    /// </summary>
    [PunRPC]
    public void ScoreEndCheckAll()
    {
        // Set here as well, so clients other than the master also ignore later end checks.
        endLevelNet = true;
        // Needs a scene object named "Clouds" with an AudioSource somewhere in its children.
        GameObject.Find("Clouds").GetComponentInChildren<AudioSource>().mute = true;
        endCameSeeOtherPlayer.SetActive(false);
        playerEndText.SetActive(false);
        ScoreCheckStar();
        PlayerEndScoreTab();
        Invoke("EndUIScoreAdd", 2f);
    }

    public void PlayerEndScoreTab()
    {
        // Each entry fills the table slot found by its ID minus one, not by its list position.
        for (int i = 0; i < scoreBoardLevel.Count; i++)
        {
            plaEndUI[scoreBoardLevel[i].id - 1].SetActive(true);
            pScoreTextEnd[scoreBoardLevel[i].id - 1].text = "x " + scoreBoardLevel[i].score;
            pScoreGoldText[scoreBoardLevel[i].id - 1].text = "x " + scoreBoardLevel[i].scoreGold;
            pNameTextEnd[scoreBoardLevel[i].id - 1].text = scoreBoardLevel[i].name;
            // time packs minutes, seconds and hundredths as decimal digit pairs. For example,
            // 12345 gives setne 45, seconds (2345 - 45) / 100 = 23 and minutes (12345 - 2345) /
            // 10000 = 1, shown as "1:23:45".
            tempActTime = scoreBoardLevel[i].time;
            setne = tempActTime % 100f;
            seconds = ((tempActTime % 10000) - setne) / 100;
            minutes = ((tempActTime % 1000000) - ((seconds * 100) + setne)) / 10000;

            pTimeTextEnd[scoreBoardLevel[i].id - 1].text = minutes + ":" + seconds + ":" + setne;
        }
        SchowStar();
        // The table's parent is reached through slot 0, so plaEndUI[0] must be assigned even if no
        // player has ID 1.
        plaEndUI[0].transform.parent.gameObject.SetActive(true);


    }

    /// <summary>
    /// For each of the first four scoreboard entries, turns on as many star icons as that entry's
    /// lvlStar, using the array chosen by its ID. IDs outside 1 to 4 show no stars. ScoreCheckStar
    /// awards at most three per level, so each array needs three icons.
    /// </summary>
    public void SchowStar()
    {
        int countCharEnd = scoreBoardLevel.Count;
        if (countCharEnd > 0)
        {
            for (int lvlStaPl1 = 0; lvlStaPl1 < scoreBoardLevel[0].lvlStar; lvlStaPl1++)
            {
                switch (scoreBoardLevel[0].id)
                {
                    case 1:
                        starObjP1[lvlStaPl1].SetActive(true);
                        break;
                    case 2:
                        starObjP2[lvlStaPl1].SetActive(true);
                        break;
                    case 3:
                        starObjP3[lvlStaPl1].SetActive(true);
                        break;
                    case 4:
                        starObjP4[lvlStaPl1].SetActive(true);
                        break;
                }

            }
        }
        if (countCharEnd > 1)
        {
            for (int lvlStaPl2 = 0; lvlStaPl2 < scoreBoardLevel[1].lvlStar; lvlStaPl2++)
            {
                switch (scoreBoardLevel[1].id)
                {
                    case 1:
                        starObjP1[lvlStaPl2].SetActive(true);
                        break;
                    case 2:
                        starObjP2[lvlStaPl2].SetActive(true);
                        break;
                    case 3:
                        starObjP3[lvlStaPl2].SetActive(true);
                        break;
                    case 4:
                        starObjP4[lvlStaPl2].SetActive(true);
                        break;
                }

            }
        }
        if (countCharEnd > 2)
        {
            for (int lvlStaPl3 = 0; lvlStaPl3 < scoreBoardLevel[2].lvlStar; lvlStaPl3++)
            {
                switch (scoreBoardLevel[2].id)
                {
                    case 1:
                        starObjP1[lvlStaPl3].SetActive(true);
                        break;
                    case 2:
                        starObjP2[lvlStaPl3].SetActive(true);
                        break;
                    case 3:
                        starObjP3[lvlStaPl3].SetActive(true);
                        break;
                    case 4:
                        starObjP4[lvlStaPl3].SetActive(true);
                        break;
                }

            }
        }
        if (countCharEnd > 3)
        {
            for (int lvlStaPl4 = 0; lvlStaPl4 < scoreBoardLevel[3].lvlStar; lvlStaPl4++)
            {
                switch (scoreBoardLevel[3].id)
                {
                    case 1:
                        starObjP1[lvlStaPl4].SetActive(true);
                        break;
                    case 2:
                        starObjP2[lvlStaPl4].SetActive(true);
                        break;
                    case 3:
                        starObjP3[lvlStaPl4].SetActive(true);
                        break;
                    case 4:
                        starObjP4[lvlStaPl4].SetActive(true);
                        break;
                }

            }
        }
    }
    /// <summary>
    /// Sent only to the master client; it does nothing once the level has ended.
    /// </summary>
    [PunRPC]
    void SendDie()
    {
        if (!endLevelNet)
        CheckAllPlayerEnd();
    }

    /// <summary>
    /// Called locally when this player finishes. It shows the waiting text and the spectate
    /// control, then asks the master to recount through the photonView inherited from
    /// Photon.MonoBehaviour.
    /// </summary>
    public void PlayerEnd()
    {
        print("playerend" + PhotonNetwork.playerName);
        playerEndText.SetActive(true);
        endCameSeeOtherPlayer.SetActive(true);
        photonView.RPC("SendDie", PhotonTargets.MasterClient);
    }

    /// <summary>
    /// The cast needs every player to carry a bool "playerEnd", which
    /// PhotonNetworkManager.OnJoinedRoom sets to false. For example, with three players and two
    /// finished nothing happens; the third finish reaches 3 &gt;= 3 and the end is broadcast.
    /// </summary>
    public void CheckAllPlayerEnd()
    {
        scorePlayerEnd = 0;
        foreach (PhotonPlayer pl in PhotonNetwork.playerList)
        {
            if ((bool)pl.customProperties["playerEnd"] == true)
            {
                scorePlayerEnd++;
            }
        }
        if (scorePlayerEnd >= PhotonNetwork.room.PlayerCount)
        {
            // Set before the RPC, so a SendDie arriving on the master in the meantime does not
            // start a second broadcast.
            endLevelNet = true;
            photonView.RPC("ScoreEndCheckAll", PhotonTargets.All);
        }
    }

    /// <summary>
    /// Only the master acts here. Because the room's PlayerCount drops with the leaver, the recheck
    /// can end the level once everyone still present has finished.
    /// </summary>
    public void OnPhotonPlayerDisconnected(PhotonPlayer player)
    {
        if (PhotonNetwork.isMasterClient)
        {
            // Writes 8000 under room property byte key 0xF6, the same key
            // PhotonNetworkManager.UpdateTTLs fills from its playerTTL argument.
            UpdateTTLs(8000);
            //Level end
            if (!endLevelNet)
            {
                CheckAllPlayerEnd();
            }
        }
    }

    public void UpdateTTLs(int playerTTL)
    {
        Hashtable setProps = new Hashtable(2);
        setProps.Add((byte)0xF6, playerTTL); //246
        PhotonNetwork.networkingPeer.OpSetPropertiesOfRoom(setProps, null, false);
    }

    /// <summary>
    /// Builds one entry per player and awards up to three level stars. One goes to every player
    /// tied for most apples, one to every player tied for most gold apples, and one to every player
    /// tied for the smallest positive time.
    /// </summary>
    void ScoreCheckStar()
    {
        PlayerScore ps;
        ps = new PlayerScore();

        for (int i = 0; i < PhotonNetwork.playerList.Length; i++)
        {
            // The score packs gold apples in the last two digits and apples in the two above. For
            // example, 1203 gives goldApples 3 and apples (1203 - 3) / 100 = 12.
            int goldApples = PhotonNetwork.playerList[i].GetScore() % 100;
            int apples = (PhotonNetwork.playerList[i].GetScore() % 10000 - goldApples) / 100;
            ps.score = apples;
            ps.scoreGold = goldApples;
            // allStar starts from "scoreStar", which EndUIScoreAdd set after the previous level,
            // so stars accumulate across levels.
            ps.allStar = (int)PhotonNetwork.playerList[i].customProperties["scoreStar"];
            ps.time = (float)PhotonNetwork.playerList[i].customProperties["time"];
            ps.name = PhotonNetwork.playerList[i].NickName;
            ps.id = PhotonNetwork.playerList[i].ID;
            // ps is reused, and lvlStar is never set in this loop, so every entry starts the level
            // with 0 stars.
            ps.place = 1;
            ps.playerNr = i;
            scoreBoardLevel.Add(ps);
        }
        // Starting at 1 means this star needs at least one apple. If every player has 0, no entry
        // equals 1 and nobody gets it; if several players tie at the top, all of them get it.
        int maxScore = 1;
        for (int i = 0; i < scoreBoardLevel.Count; i++)
        {
            if (scoreBoardLevel[i].score > maxScore)
            {
                maxScore = scoreBoardLevel[i].score;
            }
        }
        for (int i = 0; i < scoreBoardLevel.Count; i++)
        {
            if (scoreBoardLevel[i].score == maxScore)
            {
                ps.playerNr = scoreBoardLevel[i].playerNr;
                ps.name = scoreBoardLevel[i].name;
                ps.id = scoreBoardLevel[i].id;
                ps.score = scoreBoardLevel[i].score;
                ps.scoreGold = scoreBoardLevel[i].scoreGold;
                ps.time = scoreBoardLevel[i].time;
                ps.place = scoreBoardLevel[i].place;
                // PlayerScore is a struct, so the changed copy has to be written back into the
                // list for the star to count.
                ps.lvlStar = scoreBoardLevel[i].lvlStar + 1;
                ps.allStar = scoreBoardLevel[i].allStar + 1;
                scoreBoardLevel[i] = ps;
            }
        }
        maxScore = 1;
        for (int i = 0; i < scoreBoardLevel.Count; i++)
        {
            if (scoreBoardLevel[i].scoreGold > maxScore)
            {
                maxScore = scoreBoardLevel[i].scoreGold;
            }
        }
        for (int i = 0; i < scoreBoardLevel.Count; i++)
        {
            if (scoreBoardLevel[i].scoreGold == maxScore)
            {
                ps.playerNr = scoreBoardLevel[i].playerNr;
                ps.name = scoreBoardLevel[i].name;
                ps.id = scoreBoardLevel[i].id;
                ps.score = scoreBoardLevel[i].score;
                ps.scoreGold = scoreBoardLevel[i].scoreGold;
                ps.time = scoreBoardLevel[i].time;
                ps.place = scoreBoardLevel[i].place;
                ps.lvlStar = scoreBoardLevel[i].lvlStar + 1;
                ps.allStar = scoreBoardLevel[i].allStar + 1;
                scoreBoardLevel[i] = ps;
            }
        }

        // Looks for the smallest time above 0, since 0 is the starting value set in OnJoinedRoom;
        // the minimum is truncated to int before the equality test below.
        maxScore = 999990;
        for (int i = 0; i < scoreBoardLevel.Count; i++)
        {
            if (scoreBoardLevel[i].time < maxScore)
            {
                if (scoreBoardLevel[i].time > 0)
                {
                    maxScore = (int)scoreBoardLevel[i].time;
                }
            }
        }
        for (int i = 0; i < scoreBoardLevel.Count; i++)
        {
            if (scoreBoardLevel[i].time == maxScore)
            {
                ps.playerNr = scoreBoardLevel[i].playerNr;
                ps.name = scoreBoardLevel[i].name;
                ps.id = scoreBoardLevel[i].id;
                ps.score = scoreBoardLevel[i].score;
                ps.scoreGold = scoreBoardLevel[i].scoreGold;
                ps.time = scoreBoardLevel[i].time;
                ps.place = scoreBoardLevel[i].place;
                ps.lvlStar = scoreBoardLevel[i].lvlStar + 1;
                ps.allStar = scoreBoardLevel[i].allStar + 1;
                scoreBoardLevel[i] = ps;
            }
        }
    }

    /// <summary>
    /// Copies scoreBoardLevel into scoreBoardListEnd ordered by allStar, highest first. A new entry
    /// goes in front of the first stored entry whose total is not above its own, or at the end if
    /// there is none. For example, totals 2, 5, 2 are stored as 5, 2, 2.
    /// </summary>
    void CreateArraAllScoreBoard()
    {
        PlayerScore ps;
        ps = new PlayerScore();
        bool first = true;

        for (int i = 0; i < scoreBoardLevel.Count; i++)
        {
            ps.playerNr = scoreBoardLevel[i].playerNr;
            ps.name = scoreBoardLevel[i].name;
            ps.id = scoreBoardLevel[i].id;
            ps.score = scoreBoardLevel[i].score;
            ps.scoreGold = scoreBoardLevel[i].scoreGold;
            ps.time = scoreBoardLevel[i].time;
            ps.lvlStar = scoreBoardLevel[i].lvlStar;
            ps.allStar = scoreBoardLevel[i].allStar;
            ps.place = scoreBoardLevel[i].place;

            if (first == true)
            {
                scoreBoardListEnd.Add(ps);
                first = false;
            }
            else
            {
                for (int u = 0; u < scoreBoardListEnd.Count; u++)
                {
                    if (ps.allStar >= scoreBoardListEnd[u].allStar)
                    {
                        scoreBoardListEnd.Insert(u, ps);
                        print(scoreBoardListEnd[u].name + u.ToString());
                        break;
                    }
                    else if (u == scoreBoardListEnd.Count - 1)
                    {
                        scoreBoardListEnd.Add(ps);
                        print(scoreBoardListEnd[u].name + u.ToString());
                        break;
                    }
                }
            }
        }

        for (int i = 0; i < scoreBoardListEnd.Count; i++)
        {
            ps.playerNr = scoreBoardListEnd[i].playerNr;
            ps.name = scoreBoardListEnd[i].name;
            ps.id = scoreBoardListEnd[i].id;
            ps.score = scoreBoardListEnd[i].score;
            ps.scoreGold = scoreBoardListEnd[i].scoreGold;
            ps.time = scoreBoardListEnd[i].time;
            ps.lvlStar = scoreBoardListEnd[i].lvlStar;
            ps.allStar = scoreBoardListEnd[i].allStar;

            // Places first follow list position plus one.
            ps.place = i + 1;
            scoreBoardListEnd[i] = ps;
        }

        // Tied totals then copy the previous entry's place, moving forward so a run of ties shares
        // one place. For example, totals 5, 2, 2, 1 end with places 1, 2, 2, 4.
        for (int i = 1; i < scoreBoardListEnd.Count; i++)
        {
            if (scoreBoardListEnd[i].allStar == scoreBoardListEnd[i - 1].allStar)
            {
                ps.playerNr = scoreBoardListEnd[i].playerNr;
                ps.name = scoreBoardListEnd[i].name;
                ps.id = scoreBoardListEnd[i].id;
                ps.score = scoreBoardListEnd[i].score;
                ps.scoreGold = scoreBoardListEnd[i].scoreGold;
                ps.time = scoreBoardListEnd[i].time;
                ps.lvlStar = scoreBoardListEnd[i].lvlStar;
                ps.allStar = scoreBoardListEnd[i].allStar;
                ps.place = scoreBoardListEnd[i - 1].place;
                scoreBoardListEnd[i] = ps;
            }
        }
    }
    public GameObject[] score1Place;
    public GameObject[] score2Place;
    public GameObject[] score3Place;
    public GameObject[] score4Place;
    /// <summary>
    /// Runs two seconds after ScoreEndCheckAll via Invoke, and needs at least one entry. In each
    /// scoreNPlace array, slot 0 is the character preview, 1 the name, 2 the star total, 3 and 4
    /// objects shown once the total reaches starToWin, and 5 a fill bar.
    /// </summary>
    void EndUIScoreAdd()
    {
        CreateArraAllScoreBoard();
        // Reaching the target marks the whole match as finished in the shared game data.
        if (scoreBoardListEnd[0].allStar >= SaveData.staUseGameData.starToWin)
        {
            SaveData.staUseGameData.multiPlayerEnd1Game = true;
        }
        score1Place[0].GetComponent<CustomizationControllMultiPlayer>().RestartCharacter(scoreBoardListEnd[0].id);
        score1Place[0].transform.parent.gameObject.SetActive(true);
        score1Place[1].GetComponent<Text>().text = scoreBoardListEnd[0].name;
        score1Place[2].GetComponent<Text>().text = "" + scoreBoardListEnd[0].allStar;
        if (scoreBoardListEnd[0].allStar >= SaveData.staUseGameData.starToWin)
        {
            score1Place[3].SetActive(true);
            score1Place[4].SetActive(true);
        }
        // The fill is the share of the target reached; for example, 3 stars out of a target of 5
        // gives 0.6.
        score1Place[5].GetComponent<Image>().fillAmount = (float)scoreBoardListEnd[0].allStar / (float)starToWin;

        int countCharEnd = scoreBoardListEnd.Count;

        if (countCharEnd > 1)
        {
            score2Place[0].GetComponent<CustomizationControllMultiPlayer>().RestartCharacter(scoreBoardListEnd[1].id);
            score2Place[0].transform.parent.gameObject.SetActive(true);
            score2Place[1].GetComponent<Text>().text = scoreBoardListEnd[1].name;
            score2Place[2].GetComponent<Text>().text = "" + scoreBoardListEnd[1].allStar;
            if (scoreBoardListEnd[1].allStar >= SaveData.staUseGameData.starToWin)
            {
                score2Place[3].SetActive(true);
                score2Place[4].SetActive(true);
            }
            score2Place[5].GetComponent<Image>().fillAmount = (float)scoreBoardListEnd[1].allStar / (float)starToWin;
        }

        if (countCharEnd > 2)
        {
            score3Place[3].transform.parent.gameObject.SetActive(true);
            score3Place[0].GetComponent<CustomizationControllMultiPlayer>().RestartCharacter(scoreBoardListEnd[2].id);
            score3Place[1].GetComponent<Text>().text = scoreBoardListEnd[2].name;
            score3Place[2].GetComponent<Text>().text = "" + scoreBoardListEnd[2].allStar;
            if (scoreBoardListEnd[2].allStar >= SaveData.staUseGameData.starToWin)
            {
                score3Place[3].SetActive(true);
                score3Place[4].SetActive(true);
            }
            score3Place[5].GetComponent<Image>().fillAmount = (float)scoreBoardListEnd[2].allStar / (float)starToWin;
        }
        if (countCharEnd > 3)
        {
            score4Place[0].transform.parent.gameObject.SetActive(true);
            score4Place[0].GetComponent<CustomizationControllMultiPlayer>().RestartCharacter(scoreBoardListEnd[3].id);
            score4Place[1].GetComponent<Text>().text = scoreBoardListEnd[3].name;
            score4Place[2].GetComponent<Text>().text = "" + scoreBoardListEnd[3].allStar;
            if (scoreBoardListEnd[3].allStar >= SaveData.staUseGameData.starToWin)
            {
                score4Place[3].SetActive(true);
                score4Place[4].SetActive(true);
            }
            score4Place[5].GetComponent<Image>().fillAmount = (float)scoreBoardListEnd[3].allStar / (float)starToWin;
        }

        // Each client writes only its own total, which ScoreCheckStar reads as the starting
        // allStar in the next level.
        foreach (PlayerScore entry in scoreBoardListEnd)
        {
            if (PhotonNetwork.player.ID == entry.id)
            {
                Hashtable setProps = new Hashtable();
                setProps.Add("scoreStar", entry.allStar);
                PhotonNetwork.player.SetCustomProperties(setProps, null, false);
                break;
            }
        }
        // Hides the per-level table and shows the end screen.
        plaEndUI[0].transform.parent.gameObject.SetActive(false);
        endGameUI.SetActive(true);
    }
}
