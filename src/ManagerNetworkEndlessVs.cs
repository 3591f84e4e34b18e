/*
 * Runs the end of a networked endless versus round over Photon. A finishing client calls
 * PlayerEnd, which stores its packed finish time and a playerEnd flag in its player properties and
 * asks the master client, through SendDie, to run CheckAllPlayerEnd. Once enough players are
 * flagged, the master broadcasts ScoreEndCheckAll. Each client then ranks players by round score
 * in scoreBoardLevel, awards round stars and shows the per-player table. Two seconds later it
 * ranks players by total stars in scoreBoardListEnd for the final podium, and endLevelNet stops
 * further end checks.
 */
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.UI;

public class ManagerNetworkEndlessVs : Photon.MonoBehaviour
{
    /// <summary>
    /// Static access to the manager, assigned in Awake.
    /// </summary>
    public static ManagerNetworkEndlessVs instance;

    public Text txtStarToWin;
    /// <summary>
    /// Star total needed to win, copied from saved game data in Start; also the divisor for the
    /// podium progress bars.
    /// </summary>
    private int starToWin;

    /// <summary>
    /// Set once ScoreEndCheckAll runs on this client; after that, SendDie and disconnect handling
    /// skip the all-finished check, so the end is not broadcast a second time.
    /// </summary>
    private bool endLevelNet;

    public GameObject endEndlessUI;

    /// <summary>
    /// Panel shown while a finished player waits for the others; hidden when the end is broadcast.
    /// </summary>
    public GameObject endCameSeeOtherPlayer;

    public static int bestScoreAppleEndless1;

    /// <summary>
    /// Per-player rows of the round table, indexed by Photon player ID minus one; their shared
    /// parent is the table panel shown in PlayerEndScoreTab and hidden in EndUIScoreAdd.
    /// </summary>
    public GameObject[] plaEndEndlessUI;
    public Text[] pScoreTextEnd;
    public Text[] pNameTextEnd;
    public Text[] pTimeTextEnd;
    /// <summary>
    /// Scratch fields for unpacking a time stored as minutes*10000 + seconds*100 + setne.
    /// </summary>
    private float setne;
    private float seconds;
    private float minutes;
    private float tempActTime;

    /// <summary>
    /// Star icons for each player's table row, chosen by Photon player ID 1 to 4 and indexed by
    /// star number.
    /// </summary>
    public GameObject[] starObjP1, starObjP2, starObjP3, starObjP4;

    public GameObject playerEndText;
    private int scorePlayerEnd;

    /// <summary>
    /// Podium slots for ranks 1 to 4: element 0 takes the character, 1 the name text and 2 the star
    /// count text; 3 and 4 are shown when the win target is reached, and 5 is a fill image for star
    /// progress.
    /// </summary>
    public GameObject[] score1Place;
    public GameObject[] score2Place;
    public GameObject[] score3Place;
    public GameObject[] score4Place;

    /// <summary>
    /// Players of this round ordered by round score, highest first, filled by ScoreCheckStar.
    /// </summary>
    private System.Collections.Generic.List<PlayerScore> scoreBoardLevel = new System.Collections.Generic.List<PlayerScore>();

    /// <summary>
    /// One player's result; as a value type, a list entry is changed by writing a whole modified
    /// copy back into the list.
    /// </summary>
    public struct PlayerScore
    {
        public int score;
        /// <summary>
        /// Star total; ScoreCheckStar adds lvlStar to the value read from the player's scoreStar
        /// property.
        /// </summary>
        public int allStar;
        public int lvlStar;
        public float time;
        /// <summary>
        /// Index in PhotonNetwork.playerList at the time the score was read.
        /// </summary>
        public int playerNr;
        /// <summary>
        /// 1-based rank; tied entries share the rank of the entry above.
        /// </summary>
        public int place;
        public string name;
        /// <summary>
        /// Photon player ID, used to pick UI rows, star icons and the podium character.
        /// </summary>
        public int id;
    }

    /// <summary>
    /// The same players re-ordered by total stars, built by CreateArraAllScoreBoard for the final
    /// podium.
    /// </summary>
    private System.Collections.Generic.List<PlayerScore> scoreBoardListEnd = new System.Collections.Generic.List<PlayerScore>();

    void Awake()
    {
        instance = this;

    }

    void Start()
    {
        SaveData.staUseGameData.multiPlayerEndLevel = false;

        starToWin = SaveData.staUseGameData.starToWin;
        // The win target is shown through the Translate component rather than by writing the text
        // directly.
        txtStarToWin.gameObject.GetComponent<Translate>().SetStringNumber(starToWin, 0);
    }

    /// <summary>
    /// Broadcast by the master to all clients; each client builds its own boards from the shared
    /// player properties.
    /// </summary>
    [PunRPC]
    public void ScoreEndCheckAll()
    {
        // Set first so that a SendDie or a disconnect arriving during the end sequence does not
        // trigger another broadcast.
        endLevelNet = true;
        // wyciez dzwiek z chmurki
        GameObject.Find("Clouds").GetComponentInChildren<AudioSource>().mute = true;

        endCameSeeOtherPlayer.SetActive(false);

        ScoreCheckStar();
        PlayerEndScoreTab();
        // The podium appears two seconds after the round table; Invoke finds EndUIScoreAdd by
        // name, so that method must keep its name.
        Invoke("EndUIScoreAdd", 2);
    }


    /// <summary>
    /// Reads scoreBoardLevel, so ScoreCheckStar must have run first.
    /// </summary>
    public void PlayerEndScoreTab()
    {

        for (int i = 0; i < scoreBoardLevel.Count; i++)
        {
            plaEndEndlessUI[scoreBoardLevel[i].id - 1].SetActive(true);
            pScoreTextEnd[scoreBoardLevel[i].id - 1].text = " x " + scoreBoardLevel[i].score;
            pNameTextEnd[scoreBoardLevel[i].id - 1].text = scoreBoardLevel[i].name;

            tempActTime = scoreBoardLevel[i].time;
            // Unpacks the packed time: for 23547, setne = 47, seconds = (3547 - 47) / 100 = 35 and
            // minutes = (23547 - 3547) / 10000 = 2, shown as 2:35:47 without zero padding.
            setne = tempActTime % 100;
            seconds = ((tempActTime % 10000) - setne) / 100;
            minutes = ((tempActTime % 1000000) - ((seconds * 100) + setne)) / 10000;

            pTimeTextEnd[scoreBoardLevel[i].id - 1].text = minutes + ":" + seconds + ":" + setne;

        }
        SchowStar();
        plaEndEndlessUI[0].transform.parent.gameObject.SetActive(true);

    }

    /// <summary>
    /// Lights lvlStar icons for up to the first four entries of scoreBoardLevel, choosing the icon
    /// set by each entry's Photon ID; an ID outside 1 to 4 matches no case and lights nothing.
    /// </summary>
    public void SchowStar()
    {

        int countCharEnd = scoreBoardLevel.Count;
        if (countCharEnd > 0)
        {

            // An entry with lvlStar 0 lights no icons.
            for (int i = 0; i < scoreBoardLevel[0].lvlStar; i++)
            {
                switch (scoreBoardLevel[0].id)
                {
                    case 1:
                        starObjP1[i].SetActive(true);
                        break;
                    case 2:
                        starObjP2[i].SetActive(true);
                        break;
                    case 3:
                        starObjP3[i].SetActive(true);
                        break;
                    case 4:
                        starObjP4[i].SetActive(true);
                        break;
                }
            }
        }
        if (countCharEnd > 1)
        {
            for (int i = 0; i < scoreBoardLevel[1].lvlStar; i++)
            {
                switch (scoreBoardLevel[1].id)
                {
                    case 1:
                        starObjP1[i].SetActive(true);
                        break;
                    case 2:
                        starObjP2[i].SetActive(true);
                        break;
                    case 3:
                        starObjP3[i].SetActive(true);
                        break;
                    case 4:
                        starObjP4[i].SetActive(true);
                        break;
                }
            }

        }
        if (countCharEnd > 2)
        {
            for (int i = 0; i < scoreBoardLevel[2].lvlStar; i++)
            {
                switch (scoreBoardLevel[2].id)
                {
                    case 1:
                        starObjP1[i].SetActive(true);
                        break;
                    case 2:
                        starObjP2[i].SetActive(true);
                        break;
                    case 3:
                        starObjP3[i].SetActive(true);
                        break;
                    case 4:
                        starObjP4[i].SetActive(true);
                        break;
                }
            }

        }
        if (countCharEnd > 3)
        {
            for (int i = 0; i < scoreBoardLevel[3].lvlStar; i++)
            {
                switch (scoreBoardLevel[3].id)
                {
                    case 1:
                        starObjP1[i].SetActive(true);
                        break;
                    case 2:
                        starObjP2[i].SetActive(true);
                        break;
                    case 3:
                        starObjP3[i].SetActive(true);
                        break;
                    case 4:
                        starObjP4[i].SetActive(true);
                        break;
                }
            }
        }

    }

    /// <summary>
    /// Sent to the master client by PlayerEnd.
    /// </summary>
    [PunRPC]
    void SendDie()
    {
        if (!endLevelNet)
        CheckAllPlayerEnd();
    }

    /// <summary>
    /// Called when the local player finishes: pauses the timer, publishes this player's result and
    /// asks the master to check whether everyone is done.
    /// </summary>
    public void PlayerEnd()
    {
        playerEndText.SetActive(true);
        endCameSeeOtherPlayer.SetActive(true);

        LevelTimerNet.instance.paused = true;
        var customProp = new ExitGames.Client.Photon.Hashtable();

        // Packs the time into one number: 2 minutes, 35 seconds and setne 47 become 2*10000 +
        // 35*100 + 47 = 23547; PlayerEndScoreTab unpacks it the same way.
        float timeEnd = LevelTimerNet.instance.minutes * 10000 + LevelTimerNet.instance.seconds * 100 + LevelTimerNet.instance.setne;

        customProp.Add("time", timeEnd);
        customProp.Add("playerEnd", true);

        // ScoreCheckStar reads time back as a float, and CheckAllPlayerEnd reads playerEnd as a
        // bool.
        PhotonNetwork.player.SetCustomProperties(customProp);

        // wysłanie do klienta głownego, zeby sprawdził czy všyscy dogali co by zakonczyc plansze
        photonView.RPC("SendDie", PhotonTargets.MasterClient);
    }

    /// <summary>
    /// Counts players whose playerEnd property is true and broadcasts ScoreEndCheckAll when the
    /// count reaches the room's player count; each listed player must already carry a bool
    /// playerEnd property for the cast.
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
        // With 3 players in the room and all 3 flagged, the end is broadcast; with 2 flagged, it
        // waits for the next SendDie or disconnect.
        if (scorePlayerEnd >= PhotonNetwork.room.PlayerCount)
        {
            photonView.RPC("ScoreEndCheckAll", PhotonTargets.All);
        }

    }

    /// <summary>
    /// Photon callback in which only the master acts: it sends a room property update and reruns
    /// the end check, so the end can still trigger once the remaining players have all finished.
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

    /// <summary>
    /// Sends a single room property, keyed by byte 246, with the given value directly through the
    /// networking peer.
    /// </summary>
    public void UpdateTTLs(int playerTTL)
    {
        print("ttl");
        Hashtable roomPropertiesToSet = new Hashtable(2);

        roomPropertiesToSet.Add((byte)246, playerTTL);

        PhotonNetwork.networkingPeer.OpSetPropertiesOfRoom(roomPropertiesToSet);
    }


    /// <summary>
    /// Builds scoreBoardLevel from every player's properties: sorts by score, highest first,
    /// assigns places, gives tied scores the same place, then awards round stars to places 1 to 3
    /// with a score above zero. Each player needs an int scoreStar and a float time property.
    /// </summary>
    private void ScoreCheckStar()
    {
        // The player count sets how many stars each place earns.
        int arrayCount = PhotonNetwork.playerList.Length;
        // A single struct is reused for every entry and overwritten field by field; a field not
        // set in a step keeps its last value.
        PlayerScore player;
        player = new PlayerScore();
        bool first = true;

        for (int i = 0; i < PhotonNetwork.playerList.Length; i++)
        {
            player.score = ScoreExtensions.GetScore(PhotonNetwork.playerList[i]);
            player.allStar = (int)PhotonNetwork.playerList[i].customProperties["scoreStar"];
            player.time = (float)PhotonNetwork.playerList[i].customProperties["time"];
            player.name = PhotonNetwork.playerList[i].NickName;
            player.id = PhotonNetwork.playerList[i].ID;
            player.place = 1;
            player.playerNr = i;


            if (first == true)
            {
                scoreBoardLevel.Add(player);
                first = false;

            }

            else
            {
                // Inserts before the first entry whose score is not higher, keeping descending
                // order, so a tie goes in front of the earlier player; scores 5, 8, 5 become 8, 5
                // (third player), 5 (first player).
                for (int j = 0; j < scoreBoardLevel.Count; j++)
                {
                    if (player.score >= scoreBoardLevel[j].score)
                    {

                        scoreBoardLevel.Insert(j, player);
                        break;
                    }

                    else if (j == scoreBoardLevel.Count - 1)
                    {
                        scoreBoardLevel.Add(player);
                        break;
                    }
                }
            }

        }
        // wgranie danych gracza do tablicy zamiast nr jego sciany
        for (int i = 0; i < scoreBoardLevel.Count; i++)
        {
            // Place is the list position plus one, giving 1, 2, 3 for the example above.
            player.playerNr = scoreBoardLevel[i].playerNr;
            player.score = scoreBoardLevel[i].score;
            player.allStar = scoreBoardLevel[i].allStar;
            player.time = scoreBoardLevel[i].time;
            player.name = scoreBoardLevel[i].name;
            player.id = scoreBoardLevel[i].id;
            player.place = i + 1;
            scoreBoardLevel[i] = player;
        }

        // podzielenie takich samych jeżeli dalej mają to samo to miejsce id wyśże
        for (int i = 1; i < scoreBoardLevel.Count; i++)
        {
            // A score equal to the one above takes that entry's place, so 8, 5, 5 end with places
            // 1, 2, 2; because the walk goes downward, a run of ties all take the first tied
            // place.
            if (scoreBoardLevel[i].score == scoreBoardLevel[i - 1].score)
            {
                player.playerNr = scoreBoardLevel[i].playerNr;
                player.name = scoreBoardLevel[i].name;
                player.id = scoreBoardLevel[i].id;
                player.score = scoreBoardLevel[i].score;
                player.time = scoreBoardLevel[i].time;
                player.allStar = scoreBoardLevel[i].allStar;
                player.place = scoreBoardLevel[i - 1].place;
                scoreBoardLevel[i] = player;
            }
        }

        for (int i = 0; i < scoreBoardLevel.Count; i++)
        {
            // Only a positive score earns round stars, and only for places 1 to 3: with four
            // players, place 1 gets 3, place 2 gets 2 and place 3 gets 1, each also added to
            // allStar.
            if (scoreBoardLevel[i].score > 0)
            {
                if (scoreBoardLevel[i].place == 1)
                {
                    player.playerNr = scoreBoardLevel[i].playerNr;
                    player.name = scoreBoardLevel[i].name;
                    player.id = scoreBoardLevel[i].id;
                    player.time = scoreBoardLevel[i].time;
                    player.score = scoreBoardLevel[i].score;
                    player.place = scoreBoardLevel[i].place;
                    player.lvlStar = arrayCount - 1;
                    player.allStar = scoreBoardLevel[i].allStar + (arrayCount - 1);
                    scoreBoardLevel[i] = player;
                }

                else if (scoreBoardLevel[i].place == 2)
                {
                    player.playerNr = scoreBoardLevel[i].playerNr;
                    player.name = scoreBoardLevel[i].name;
                    player.id = scoreBoardLevel[i].id;
                    player.time = scoreBoardLevel[i].time;
                    player.score = scoreBoardLevel[i].score;
                    player.place = scoreBoardLevel[i].place;
                    player.lvlStar = arrayCount - 2;
                    player.allStar = scoreBoardLevel[i].allStar + (arrayCount - 2);
                    scoreBoardLevel[i] = player;
                }

                else if (scoreBoardLevel[i].place == 3)
                {
                    player.playerNr = scoreBoardLevel[i].playerNr;
                    player.name = scoreBoardLevel[i].name;
                    player.id = scoreBoardLevel[i].id;
                    player.time = scoreBoardLevel[i].time;
                    player.score = scoreBoardLevel[i].score;
                    player.place = scoreBoardLevel[i].place;
                    player.lvlStar = arrayCount - 3;
                    player.allStar = scoreBoardLevel[i].allStar + (arrayCount - 3);
                    scoreBoardLevel[i] = player;
                }
            }
        }
    }

    // po zebraniu plater score
    private void CreateArraAllScoreBoard()
    {
        // Copies scoreBoardLevel into scoreBoardListEnd ordered by allStar, highest first, using
        // the same insertion, numbering and tie rules as ScoreCheckStar; lvlStar is not copied.
        PlayerScore player;
        player = new PlayerScore();
        bool first = true;

        for (int i = 0; i < scoreBoardLevel.Count; i++)
        {
            player.playerNr = scoreBoardLevel[i].playerNr;
            player.name = scoreBoardLevel[i].name;
            player.id = scoreBoardLevel[i].id;
            player.score = scoreBoardLevel[i].score;
            player.time = scoreBoardLevel[i].time;
            player.allStar = scoreBoardLevel[i].allStar;
            player.place = scoreBoardLevel[i].place;


            if (first == true)
            {
                scoreBoardListEnd.Add(player);
                first = false;

            }

            else
            {
                for (int j = 0; j < scoreBoardListEnd.Count; j++)
                {
                    if (player.allStar >= scoreBoardListEnd[j].allStar)
                    {

                        scoreBoardListEnd.Insert(j, player);
                        break;
                    }

                    else if (j == scoreBoardListEnd.Count - 1)
                    {
                        scoreBoardListEnd.Add(player);
                        break;
                    }
                }
            }

        }
        // wgranie danych gracza do tablicy zamiast nr jego sciany
        for (int i = 0; i < scoreBoardListEnd.Count; i++)
        {
            player.playerNr = scoreBoardListEnd[i].playerNr;
            player.name = scoreBoardListEnd[i].name;
            player.id = scoreBoardListEnd[i].id;
            player.score = scoreBoardListEnd[i].score;
            player.time = scoreBoardListEnd[i].time;
            player.allStar = scoreBoardListEnd[i].allStar;
            player.place = i + 1;
            scoreBoardListEnd[i] = player;
        }

        // podzielenie takich samych jeżeli dalej mają to samo to miejsce id wyśże
        for (int i = 1; i < scoreBoardListEnd.Count; i++)
        {
            // Equal star totals share the place of the entry above.
            if (scoreBoardListEnd[i].allStar == scoreBoardListEnd[i - 1].allStar)
            {
                player.playerNr = scoreBoardListEnd[i].playerNr;
                player.name = scoreBoardListEnd[i].name;
                player.id = scoreBoardListEnd[i].id;
                player.score = scoreBoardListEnd[i].score;
                player.time = scoreBoardListEnd[i].time;
                player.allStar = scoreBoardListEnd[i].allStar;
                player.place = scoreBoardListEnd[i - 1].place;
                scoreBoardListEnd[i] = player;
            }
        }
    }

    /// <summary>
    /// Runs two seconds after ScoreEndCheckAll: builds the star ranking, marks the game as won in
    /// saved data if the leader reached starToWin, fills up to four podium slots, republishes the
    /// local star total and swaps the round table for the end panel.
    /// </summary>
    private void EndUIScoreAdd()
    {
        CreateArraAllScoreBoard();

        // powiekszenie max levela jak gracz wygra
        if (scoreBoardListEnd[0].allStar >= SaveData.staUseGameData.starToWin)
        {
            SaveData.staUseGameData.multiPlayerEnd1Game = true;
        }


        score1Place[0].transform.parent.gameObject.SetActive(true);
        score1Place[0].GetComponent<CustomizationControllMultiPlayer>().RestartCharacter(scoreBoardListEnd[0].id);
        score1Place[1].GetComponent<Text>().text = scoreBoardListEnd[0].name;
        score1Place[2].GetComponent<Text>().text = scoreBoardListEnd[0].allStar.ToString();
        if (scoreBoardListEnd[0].allStar >= SaveData.staUseGameData.starToWin)
        {
            score1Place[3].SetActive(true);
            score1Place[4].SetActive(true);
        }
        // The bar fill is a fraction of the target: 6 stars with starToWin 10 give 0.6.
        score1Place[5].GetComponent<Image>().fillAmount = (float)scoreBoardListEnd[0].allStar / starToWin;

        // player 2
        var count = scoreBoardListEnd.Count;

        // Slots 2 to 4 are filled only when that many players are ranked.
        if (count > 1)
        {
            score2Place[0].transform.parent.gameObject.SetActive(true);
            score2Place[0].GetComponent<CustomizationControllMultiPlayer>().RestartCharacter(scoreBoardListEnd[1].id);
            score2Place[1].GetComponent<Text>().text = scoreBoardListEnd[1].name;
            score2Place[2].GetComponent<Text>().text = scoreBoardListEnd[1].allStar.ToString();
            if (scoreBoardListEnd[1].allStar >= SaveData.staUseGameData.starToWin)
            {
                score2Place[3].SetActive(true);
                score2Place[4].SetActive(true);
            }
            score2Place[5].GetComponent<Image>().fillAmount = (float)scoreBoardListEnd[1].allStar / starToWin;
        }

        if (count > 2)
        {
            score3Place[3].transform.parent.gameObject.SetActive(true);
            score3Place[0].GetComponent<CustomizationControllMultiPlayer>().RestartCharacter(scoreBoardListEnd[2].id);
            score3Place[1].GetComponent<Text>().text = scoreBoardListEnd[2].name;
            score3Place[2].GetComponent<Text>().text = scoreBoardListEnd[2].allStar.ToString();
            if (scoreBoardListEnd[2].allStar >= SaveData.staUseGameData.starToWin)
            {
                score3Place[3].SetActive(true);
                score3Place[4].SetActive(true);
            }
            score3Place[5].GetComponent<Image>().fillAmount = (float)scoreBoardListEnd[2].allStar / starToWin;
        }

        if (count > 3)
        {
            score4Place[0].transform.parent.gameObject.SetActive(true);
            score4Place[0].GetComponent<CustomizationControllMultiPlayer>().RestartCharacter(scoreBoardListEnd[3].id);
            score4Place[1].GetComponent<Text>().text = scoreBoardListEnd[3].name;
            score4Place[2].GetComponent<Text>().text = scoreBoardListEnd[3].allStar.ToString();
            if (scoreBoardListEnd[3].allStar >= SaveData.staUseGameData.starToWin)
            {
                score4Place[3].SetActive(true);
                score4Place[4].SetActive(true);
            }
            score4Place[5].GetComponent<Image>().fillAmount = (float)scoreBoardListEnd[3].allStar / starToWin;
        }

        // Writes the local player's new star total back to its scoreStar property, which
        // ScoreCheckStar reads as the starting total.
        foreach (PlayerScore p in scoreBoardListEnd)
        {
            if (PhotonNetwork.player.ID == p.id)
            {
                var customProp = new ExitGames.Client.Photon.Hashtable();
                customProp.Add("scoreStar", p.allStar);

                PhotonNetwork.player.SetCustomProperties(customProp);
                break;
            }
        }

        // Hides the round table through the panel that is the rows' parent.
        plaEndEndlessUI[0].transform.parent.gameObject.SetActive(false);

        endEndlessUI.SetActive(true);

    }


}
