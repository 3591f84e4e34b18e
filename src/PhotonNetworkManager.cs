/*
 * Connects to Photon from the main menu, creates or joins rooms, and sets the shared properties a
 * match reads later. OnEnable starts the connection with automatic lobby joining, and the lobby
 * callback then enables room creation. CreateRoom publishes the host's game settings as room
 * properties. OnJoinedRoom copies those settings into SaveData on every joining client and gives
 * the player starting score properties. The master starts the match by loading a scene that all
 * clients follow.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class PhotonNetworkManager : Photon.MonoBehaviour
{
    public static PhotonNetworkManager instance;
    public GameObject btnCreateRoom;
    public byte maxRoomPlayer;

    private bool isInLobby;
    public static string startRoomName;
    public MainMenuControls scriptMenu;
    [SerializeField]
    Text connectText;
    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // Without Steam, nameRoomTemp keeps its previous value; it is used as the nickname and as
        // the room name prefix.
        if (!SteamManager.Initialized)
        {
            Debug.LogError("Steam manager not initialized");
            return;
        }

        SaveName(Steamworks.SteamFriends.GetPersonaName());
    }

    public void OnEnable()
    {
        // autoJoinLobby makes OnJoinedLobby fire after connecting, which is what enables room
        // creation; automaticallySyncScene makes other clients follow the master's LoadLevel.
        PhotonNetwork.autoJoinLobby = true;
        PhotonNetwork.ConnectUsingSettings("1.0");
        PhotonNetwork.automaticallySyncScene = true;

        // Reset on every enable, so a room picked earlier does not carry over.
        startRoomName = null;
        isInLobby = false;
    }

    void Update()
    {
        // Shows the detailed connection state every frame.
        connectText.text = PhotonNetwork.connectionStateDetailed.ToString();
    }

    public void StartGameNet(string sceneName)
    {
        // Only the master loads the level, and scene sync brings the others along. Hiding the room
        // keeps it out of lobby listings once the match starts.
        if (PhotonNetwork.isMasterClient)
        {
            UpdateTTLs(8000, 10000);
            PhotonNetwork.LoadLevel("EmptyLoadScene");
            PhotonNetwork.room.IsVisible = false;
        }
    }

    public void CreateRoom()
    {
        // isInLobby is set only by OnJoinedLobby, so calling this before the lobby is reached does
        // nothing.
        if (isInLobby == true)
        {
            PhotonNetwork.player.NickName = SaveData.staUseGameData.nameRoomTemp;
            string roomUniqname;
            // These keys are exposed to the lobby, so room listings carry the mode, style, star
            // target and level selection.
            string[] tagProperty = { "mode", "gamestyle", "star", "lvlSelection" ,
            };
            Hashtable roomUniqSet = new Hashtable()
            {
                { "mode", SaveData.staUseGameData.modeID },
                { "gamestyle", SaveData.staUseGameData.gameStyleID },
                { "star",  SaveData.staUseGameData.starToWin},
                { "lvlSelection",  SaveData.staUseGameData.lvlSelectionID}

            };

            // StartGameNet later raises both time-to-live values through UpdateTTLs.
            RoomOptions roomOptions = new RoomOptions() { CustomRoomPropertiesForLobby = tagProperty, CustomRoomProperties = roomUniqSet, MaxPlayers = maxRoomPlayer, PlayerTtl = 1, EmptyRoomTtl = 1000 };
            int creatNamecount = PhotonNetwork.countOfRooms + 1;
            // The name is the player name plus one more than the current room count, for example
            // "name_3" when two rooms exist.
            roomUniqname = SaveData.staUseGameData.nameRoomTemp + "_" + creatNamecount;
            PhotonNetwork.CreateRoom(roomUniqname, roomOptions, null);
            scriptMenu.MultiOnlineCreateButton();
        }
    }

    public void JoinGame()
    {
        // startRoomName is a public static set by other code; null means no room has been picked.
        if (startRoomName != null)
        {
            PhotonNetwork.JoinRoom(startRoomName);
        }
    }

    public virtual void OnJoinedLobby()
    {
        isInLobby = true;
        btnCreateRoom.SetActive(true);
    }
    public virtual void OnJoinedRoom()
    {
        PhotonNetwork.playerName = SaveData.staUseGameData.nameRoomTemp;
        // These casts need the four keys set in CreateRoom, so joining players take over the
        // creator's settings.
        SaveData.staUseGameData.starToWin = (int)PhotonNetwork.room.CustomProperties["star"];
        SaveData.staUseGameData.modeID = (int)PhotonNetwork.room.CustomProperties["mode"];
        SaveData.staUseGameData.gameStyleID = (int)PhotonNetwork.room.CustomProperties["gamestyle"];
        SaveData.staUseGameData.lvlSelectionID = (int)PhotonNetwork.room.CustomProperties["lvlSelection"];
        //"Score/gold/Time"
        Hashtable setPlayerPropertis = new Hashtable()
        {
                { "scoreStar", 0 },
                { "scoreGold", 0 },
                { "time", 0f },
                { "playerEnd", false },
                { "playerLose", false },
        };
        // Starting values read by ManagerNetworkNormalVS: "scoreStar" is the running star total, a
        // "time" of 0 counts as no time, and "playerEnd" stays false until the player finishes.
        PhotonNetwork.player.SetCustomProperties(setPlayerPropertis, null, false);
    }

    public virtual void OnLeftRoom()
    {
        startRoomName = null;
        scriptMenu.LeaveRoomPlayerNotEscBtn();
    }

    /// <summary>
    /// Inside a room, leaving triggers OnLeftRoom, which does the menu cleanup; outside a room, the
    /// same cleanup runs here after disconnecting.
    /// </summary>
    public void LeaveRoomMy()
    {
        if (PhotonNetwork.inRoom == true)
        {
            PhotonNetwork.LeaveRoom(true);
        }
        else
        {
            PhotonNetwork.Disconnect();
            startRoomName = null;
            scriptMenu.LeaveRoomPlayerNotEscBtn();
        }
        btnCreateRoom.SetActive(false);
    }

    public void LeaveLobbyMy()
    {
        btnCreateRoom.SetActive(false);
        scriptMenu.Escape();
    }
    public void SaveName(string name)
    {
        SaveData.staUseGameData.nameRoomTemp = name;
    }

    public void OnPhotonPlayerConnected(PhotonPlayer player)
    {
        print("connpla");
        print("playerc" + PhotonNetwork.room.PlayerCount);
    }

    public void OnPhotonPlayerDisconnected(PhotonPlayer player)
    {
        print("connpla");
        print("playerc" + PhotonNetwork.room.PlayerCount);
    }

    /// <summary>
    /// Writes both values directly through the networking peer as room properties under byte keys
    /// 0xF5 and 0xF6.
    /// </summary>
    public void UpdateTTLs(int playerTTL, int roomTTL)
    {
        Hashtable setProps = new Hashtable(2);
        setProps.Add((byte)0xF5, roomTTL); //245
        setProps.Add((byte)0xF6, playerTTL); //246
        PhotonNetwork.networkingPeer.OpSetPropertiesOfRoom(setProps, null, false);
    }
}
