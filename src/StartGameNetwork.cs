/*
 * Runs the ready phase of a network level with translated labels. Each player presses any key to
 * become ready, and the master counts them. Once all are ready, the master starts a countdown on
 * every client that enables the local player and, in endless mode, the toxic wave, then removes
 * this component. In endless games the master also rolls and sends the shared scene sequence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class StartGameNetwork : Photon.MonoBehaviour {

    PhotonView myPhotonView;
    public static StartGameNetwork instance;
    public bool modeCoop;
    public bool modeEndless;

    bool startCorut;
    public GameObject tapStartText;
    [HideInInspector]
    public int readyPlayers;
    public Text readyPlayersTxt;
    bool isReady;
    public GameObject levelInfUI;
    int timeStartLevel;
    public Text timerStartGame;
    public GameObject redFlare;
    public GameObject[] playerStatUi;
    public Text[] playersName;

    [Header("Opcje dla Endless")]
    public ToxicWave toxicWaveScript;
    public int lotSceneRandom;
    public ScrollingObjectMulti scrollingObject;
    /// <summary>
    /// Filled with values from 0 to lotSceneRandom minus 1, since the int Random.Range excludes its
    /// top, then sent whole to all clients.
    /// </summary>
    [HideInInspector]
    public int[] sceneRandEndlArray = new int[1000];

    private float secondTemp = 1.0f;

    void RandomSceneScrollNet()
    {
        for (int i = 0; i < sceneRandEndlArray.Length; i++)
        {
            sceneRandEndlArray[i] = Random.Range(0, lotSceneRandom);
        }
        photonView.RPC("SendRandomScene", PhotonTargets.All, sceneRandEndlArray);
    }

    [PunRPC]
    void SendRandomScene(int[] sceneArray)
    {
        // Copies the received indices into RandomSceneScroll's static array from index 0; the
        // master also runs this for its own RPC.
        sceneArray.CopyTo(RandomSceneScroll.sceneRandEndlArray, 0);
    }

    private void Awake()
    {
        instance = this;
        if (SaveData.staUseGameData.gameStyleID == 0)
        {
            modeEndless = true;
        }
        else
        {
            modeEndless = false;
        }
        if (SaveData.staUseGameData.modeID == 0)
        {
            modeCoop = false;
        }
        else
        {
            modeCoop = true;
        }
    }
    void Start()
    {
        OnSettingsMultiGame();
        myPhotonView = GetComponent<PhotonView>();
        if (PhotonNetwork.isMasterClient)
        {
            readyPlayers += 1;
            // The master counts itself as ready, and each other client adds one through
            // AddReadyPlayer. With 3 players the label reads the translated text then 1/3, 2/3,
            // 3/3.
            readyPlayersTxt.text = TranslationManager.languageDictionary["readyplayers"] + " " + readyPlayers.ToString() + "/" + PhotonNetwork.room.playerCount;

            if (modeEndless)
            {
                RandomSceneScrollNet();
            }
        }
    }

    [PunRPC]
    void AddReadyPlayer()
    {
        readyPlayers += 1;
        readyPlayersTxt.text = TranslationManager.languageDictionary["readyplayers"] + " " + readyPlayers.ToString() + "/" + PhotonNetwork.room.playerCount;
    }
    // Update is called once per frame
    void Update()
    {
        if (Input.anyKey && !startCorut)
        {
            if (PhotonNetwork.isMasterClient)
            {
                // The start goes out only when the ready count equals the room size; earlier
                // presses do nothing. ResetInputAxes clears the press so it does not carry into
                // play.
                if (PhotonNetwork.room.PlayerCount == readyPlayers)
                {
                    Input.ResetInputAxes();
                    photonView.RPC("StartLevelGamePun", PhotonTargets.All);
                }
            }
            else if (!isReady)
            {
                // isReady stops a client from being counted twice. Its label stops flashing and
                // shows the translated ready text.
                isReady = true;
                photonView.RPC("AddReadyPlayer", PhotonTargets.MasterClient);
                tapStartText.GetComponent<FlashingText>().orginalText = TranslationManager.languageDictionary["ready"];
                tapStartText.GetComponent<FlashingText>().isFlashing = false;
                tapStartText.GetComponent<Text>().text = TranslationManager.languageDictionary["ready"];
            }
        }
    }

    public void StartPlayer()
    {
        if (InstantiatePlayerNet.localPlayer.GetComponent<PlayerManagerNetwork>() != null)
        {
            InstantiatePlayerNet.localPlayer.GetComponent<PlayerManagerNetwork>().enabled = true;
        }
        if (modeEndless)
        {
            toxicWaveScript.rbPlayer = InstantiatePlayerNet.localPlayer.GetComponent<Rigidbody2D>();
            toxicWaveScript.enabled = true;
        }
    }

    public void OnSettingsMultiGame()
    {
        // Slots are chosen by player ID minus 1. The local player's name is drawn grey.
        playersName[(PhotonNetwork.player.ID - 1)].color = Color.grey;
        // Holds unless the game is both endless and cooperative; in that case only the local name
        // is shown, in slot 0.
        if ((modeEndless && !modeCoop) || !modeEndless)
        {
            playersName[(PhotonNetwork.player.ID - 1)].color = Color.grey;
            foreach (var player in PhotonNetwork.playerList)
            {
                playerStatUi[player.ID - 1].SetActive(true);
                playersName[player.ID - 1].text = player.NickName;
            }

            // For any player but ID 1, the local panel and panel 0 swap anchors, so the local
            // stats always sit where slot 0 was. For example, player 3's panel takes slot 0's
            // place and panel 0 takes slot 2's place.
            if (PhotonNetwork.player.ID > 1)
            {
                Vector2[] anchorMaxes = new Vector2[2];
                anchorMaxes[0] = playerStatUi[0].GetComponent<RectTransform>().anchorMax;
                anchorMaxes[1] = playerStatUi[PhotonNetwork.player.ID - 1].GetComponent<RectTransform>().anchorMax;
                Vector2[] anchorMins = new Vector2[2];
                anchorMins[0] = playerStatUi[0].GetComponent<RectTransform>().anchorMin;
                anchorMins[1] = playerStatUi[PhotonNetwork.player.ID - 1].GetComponent<RectTransform>().anchorMin;

                playerStatUi[PhotonNetwork.player.ID - 1].GetComponent<RectTransform>().anchorMax = anchorMaxes[0];
                playerStatUi[PhotonNetwork.player.ID - 1].GetComponent<RectTransform>().anchorMin = anchorMins[0];
                playerStatUi[0].GetComponent<RectTransform>().anchorMax = anchorMaxes[1];
                playerStatUi[0].GetComponent<RectTransform>().anchorMin = anchorMins[1];
            }
        }
        else
        {
            playersName[0].text = PhotonNetwork.player.NickName;
        }
    }

    [PunRPC]
    public void StartLevelGamePun()
    {
        StartCoroutine("StartGameMulti");
    }

    public IEnumerator StartGameMulti()
    {
        // startCorut blocks further key presses from sending the start again during the countdown.
        startCorut = true;
        levelInfUI.SetActive(false);
        timerStartGame.gameObject.SetActive(true);
        timerStartGame.text = 3.ToString();
        yield return new WaitForSeconds(secondTemp);
        timerStartGame.text = 2.ToString();
        yield return new WaitForSeconds(secondTemp);
        timerStartGame.text = 1.ToString();
        yield return new WaitForSeconds(secondTemp);
        timerStartGame.text = "GO";
        redFlare.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        redFlare.SetActive(false);
        // The player is enabled and the level timer unpaused only after GO and half a second of
        // flare.
        StartPlayer();
        GamePhotonManager.isGameStart = true;
        LevelTimerNet.instance.paused = false;
        yield return new WaitForSeconds(0.5f);
        timerStartGame.gameObject.SetActive(false);
        // Removing this component stops Update, so no later key press can restart the countdown.
        Destroy(this);
    }
}
