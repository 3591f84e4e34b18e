/*
 * Drives the online multiplayer menu, in-room chat and in-game reconnection through whole
 * scenarios, advancing Engine frames and seconds and then checking UI text, menu state and Photon
 * room state. Each test builds its scene objects by hand: row templates for the lists, the network
 * manager with its menus, and rooms opened for another host through PhotonServer, which also adds
 * or drops players and cuts the connection. Steps inside a test depend on their order, because
 * each one starts from the connection, room and menu state that the previous step left.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class OnlineMenuTests : EngineTest
{
    /// <summary>Another player's room as the lobby lists it: versus/co-op, endless/normal, stars, selection.</summary>
    static Room OpenRoom(string name, string host, int mode, int style, int stars, int selection)
    {
        // Lists all four settings in CustomRoomPropertiesForLobby so a client in the lobby can
        // read them from the room list without joining; MaxPlayers 4 is the number the room row
        // shows after the slash.
        return PhotonServer.OpenRoom(name, new RoomOptions
        {
            MaxPlayers = 4,
            CustomRoomPropertiesForLobby = new[] { "mode", "gamestyle", "star", "lvlSelection" },
            CustomRoomProperties = new Hashtable { { "mode", mode }, { "gamestyle", style }, { "star", stars }, { "lvlSelection", selection } },
        }, host);
    }

    /// <summary>
    /// For every row under the list, in order, takes the text of the Text on the row's child at
    /// index child; an empty list gives an empty array, and a row without that child throws.
    /// </summary>
    static string[] Texts(Transform list, int child) { return Enumerable.Range(0, list.childCount).Select(i => list.GetChild(i).GetChild(child).GetComponent<Text>().text).ToArray(); }

    [Fact]
    public void LobbyListsRoomsJoinsCreatesKicksAndStarts()
    {
        Language();
        // Steam is marked as running before the menu is built; the join and create steps below
        // then expect the player name and room name to be built from "SteamUser".
        SteamManager.SetInitializedForTest(true);
        MainMenuControls m = MenuTests.MainMenu();
        GameObject prefabs = new GameObject("Prefabs");
        // The template parent stays inactive so the row templates never show or run in the scene;
        // the lists are expected to hold active copies of them.
        prefabs.SetActive(false);
        RoomOnList roomLine = Make<RoomOnList>("RoomLine", prefabs);
        roomLine.roomNameUI = MakeText("Name", roomLine.gameObject);
        roomLine.roomSetUI = MakeText("Set", roomLine.gameObject);
        roomLine.roomStarWin = MakeText("Stars", roomLine.gameObject);
        PlayerOnList playerLine = Make<PlayerOnList>("PlayerLine", prefabs);
        playerLine.PlayerNameText = MakeText("Name", playerLine.gameObject);
        playerLine.MasterText = MakeText("Label", playerLine.gameObject);
        // The host label and kick button start hidden on the template, so the later checks show
        // that the player list turns them on per row rather than copying them on.
        playerLine.MasterText.gameObject.SetActive(false);
        playerLine.btnKick = Make<Button>("Kick", playerLine.gameObject).gameObject;
        playerLine.btnKick.SetActive(false);

        PhotonNetworkManager net = m.multiOnlineScript.AddComponent<PhotonNetworkManager>();
        net.scriptMenu = m;
        net.maxRoomPlayer = 4;
        net.btnCreateRoom = new GameObject("Create");
        net.btnCreateRoom.SetActive(false);
        Text conn = MakeText("ConnStat", m.textConnStat);
        // connectText is not public, so it is set by reflection; the connection status is read
        // back from this Text.
        typeof(PhotonNetworkManager).GetField("connectText", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(net, conn);
        LoadRoomList rooms = Make<LoadRoomList>("RoomList", m.multiOnlineRoomMenu);
        rooms.roomOnListPref = roomLine.gameObject;
        PlayerListNet players = Make<PlayerListNet>("PlayerList", m.multiOnlinePlayerMenu);
        players.playerOnListPref = playerLine.gameObject;
        EnableObjOnMaster master = Make<EnableObjOnMaster>("Master", m.multiOnlinePlayerMenu);
        // This object is expected to be active only while the local player is master of the room:
        // off as a guest, on after creating a room.
        master.masterObjToEnable = new[] { new GameObject("StartGame") };
        LevelButton level = Make<LevelButton>("Level52", new GameObject("VersusLevels"));
        level.gameObject.AddComponent<Button>();
        // For level number 52 the test expects RestartLevelScene.sceneReloadIndex 60 and, at the
        // end, the scene Level60.
        level.nrScenyLevelu = 52;
        level.scoreStarText = MakeText("Stars", level.gameObject);
        // Loading EmptyLoadScene creates a RestartLevelScene, which is expected to move on to the
        // chosen scene about a second later.
        SceneManager.RegisterScene("EmptyLoadScene", () => Make<RestartLevelScene>());
        // The room exists before connecting, so it is already in the first room list the lobby
        // receives.
        Room bobs = OpenRoom("Bob_1", "Bob", 1, 0, 3, 2);
        Engine.Frame();

        // Connect, join the lobby: Create shown, the room listed with its settings and counts.
        m.MultiOnlineButton();
        Engine.Frames(2);
        Assert.Equal("SteamUser", SaveData.staUseGameData.nameRoomTemp);
        Assert.True(net.btnCreateRoom.activeSelf);
        Assert.Equal("Connected", conn.text);
        // Each row has three text children: 0 is the numbered name, 1 is the mode, style and
        // player count, 2 is the stars to win.
        Assert.Equal(new[] { "1. Bob_1" }, Texts(rooms.transform, 0));
        // Mode 1 with style 0 is shown as "Cooperation Endless"; the host alone makes the count 1
        // of the 4 places.
        Assert.Equal(new[] { "Cooperation Endless | 1 / 4" }, Texts(rooms.transform, 1));
        Assert.Equal(new[] { "3" }, Texts(rooms.transform, 2));

        // Back to the menu ends the connection; opening Online again connects again.
        Press(KeyCode.Escape);
        Engine.Frame();
        Assert.False(PhotonNetwork.connected);
        m.MultiOnlineButton();
        Engine.Frames(2);
        Assert.True(PhotonNetwork.connected);

        // Choose and join Bob's room: its settings taken, Bob the host, this player "you".
        m.MultiOnlineJoinButton();
        // Join with no room chosen stays on menu id 15; only after ChooseRoom do the same button
        // and JoinGame reach id 16, given 0.6 s.
        Assert.Equal(15, m.id);
        rooms.transform.GetChild(0).GetComponent<RoomOnList>().ChooseRoom();
        m.MultiOnlineJoinButton();
        net.JoinGame();
        Engine.Seconds(0.6f);
        Assert.Equal(16, m.id);
        Assert.False(m.multiOnlineRoomMenu.activeSelf);
        // The four values are copied from the joined room's properties into the local settings and
        // match what OpenRoom gave the room.
        Assert.Equal((1, 0, 3, 2), (SaveData.staUseGameData.modeID, SaveData.staUseGameData.gameStyleID, SaveData.staUseGameData.starToWin, SaveData.staUseGameData.lvlSelectionID));
        Assert.Equal(false, PhotonNetwork.player.CustomProperties["playerEnd"]);
        Assert.Equal(new[] { "Bob", "SteamUser" }, Texts(players.transform, 0));
        Assert.Equal(new[] { "HOST", "you" }, Texts(players.transform, 1));
        // The "you" label on the local player's row is green.
        Assert.Equal(Color.green, players.transform.GetChild(1).GetChild(1).GetComponent<Text>().color);
        // A guest sees no kick button on any row, including the host's.
        Assert.All(players.GetComponentsInChildren<PlayerOnList>(), p => Assert.False(p.btnKick.activeSelf));
        Assert.False(master.masterObjToEnable[0].activeSelf);

        // Leave: back to the room list in the lobby.
        net.LeaveRoomMy();
        Engine.Frames(2);
        Assert.Equal(15, m.id);
        Assert.True(m.multiOnlineRoomMenu.activeSelf);
        Assert.True(net.btnCreateRoom.activeSelf);
        // Leaving takes this player out of the room, so only the host is left in it.
        Assert.Equal(1, bobs.PlayerCount);

        // Create a room from the online level choice: "<name>_<n>" with the mode settings.
        m.SelectModeButton();
        // The settings are set after opening the mode choice and before the level is picked; the
        // new room carries them, as the star check below shows.
        SaveData.staUseGameData.modeID = 0;
        SaveData.staUseGameData.gameStyleID = 0;
        SaveData.staUseGameData.starToWin = 5;
        SaveData.staUseGameData.lvlSelectionID = 1;
        level.LoadLevelButton();
        Assert.Equal(60, RestartLevelScene.sceneReloadIndex);
        Assert.False(level.transform.root.gameObject.activeSelf);
        Assert.Equal(16, m.id);
        Engine.Seconds(0.6f);
        Assert.Equal("SteamUser_2", PhotonNetwork.room.Name);
        Assert.Equal(5, PhotonNetwork.room.CustomProperties["star"]);
        Assert.Equal(new[] { "HOST" }, Texts(players.transform, 1));
        Assert.Equal(new[] { "SteamUser" }, Texts(players.transform, 0));
        // As creator this player is master, so the master-only object is now active.
        Assert.True(master.masterObjToEnable[0].activeSelf);

        // Another player joins; the host removes them.
        PhotonServer.AddPlayer(PhotonNetwork.room, "Cid");
        Engine.Seconds(0.6f);
        Assert.Equal(new[] { "SteamUser", "Cid" }, Texts(players.transform, 0));
        PlayerOnList cid = players.transform.GetChild(1).GetComponent<PlayerOnList>();
        // The host sees a kick button on the guest's row, and that row has no host label.
        Assert.True(cid.btnKick.activeSelf);
        Assert.False(cid.MasterText.gameObject.activeSelf);
        cid.RemovePlayer();
        Engine.Frame();
        Assert.Equal(1, players.transform.childCount);

        // The host starts: the room leaves the list and EmptyLoadScene loads the chosen level.
        net.StartGameNet("");
        Engine.Frame();
        Assert.Equal("EmptyLoadScene", SceneManager.GetActiveScene().name);
        // Starting the game takes the room out of the lobby's room list.
        Assert.DoesNotContain(PhotonNetwork.GetRoomList(), r => r.Name == "SteamUser_2");
        Engine.Seconds(1.1f);
        Assert.Equal("Level60", SceneManager.GetActiveScene().name);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void ChatSendsColouredLinesAndTheFieldOpensThePanel()
    {
        PhotonNetwork.playerName = "Ann";
        PhotonNetwork.ConnectUsingSettings("1.0");
        Engine.Frame();
        Room bobs = OpenRoom("Bob_1", "Bob", 0, 1, 3, 0);
        // This player joins as a guest of a room someone else already hosts, which decides the
        // colour of the first chat line.
        PhotonNetwork.JoinRoom("Bob_1");
        // An EventSystem is needed for the field to be selected and for the selection to be
        // cleared after sending.
        Make<EventSystem>();
        InputManagerNet input = Make<InputManagerNet>();
        GameObject prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        // The line template has two Text children, Name at index 0 and Message at index 1; the
        // final check reads index 1, which holds the coloured name and the message together.
        GameObject line = new GameObject("Line");
        line.transform.SetParent(prefabs.transform);
        MakeText("Name", line);
        MakeText("Message", line);
        ChatMessageManager chat = Make<ChatMessageManager>("Content");
        // Photon needs a PhotonView on an object to send RPCs from it, so the chat manager gets
        // one.
        chat.gameObject.AddComponent<PhotonView>();
        chat.messageLinePref = line;
        chat.scroll = Make<Scrollbar>();
        chat.imgChatPanelBack = Make<Image>("ChatBack");
        chat.imgScrollBarBack = Make<Image>("ScrollBack");
        InputField field = Make<InputField>("ChatField");
        field.gameObject.AddComponent<InputFieldEvent>().chatScript = chat;
        field.onEndEdit.AddListener(chat.SaveMessage);
        chat.inputFieldMes = field;
        Engine.Frame();

        // Y selects the field: the panel opens and game input stops.
        Press(KeyCode.Y);
        Assert.True(field.isFocused);
        Assert.True(chat.imgChatPanelBack.enabled);
        Assert.False(input.enabled);
        // While the chat field is focused, game input reports 0 even with the horizontal axis at
        // 1.
        Input.SetAxis("Horizontal", 1);
        Assert.Equal(0f, input.Horizontal());

        // Enter sends (green: a guest); the field leaves, the panel closes, the line is added and scrolled.
        void Send(string text)
        {
            // The scrollbar is set to 1 first, so reading 0 after the frame shows that the chat
            // scrolled to the newest line.
            chat.scroll.value = 1;
            field.text = text;
            // Return is held only while onEndEdit fires, so the end of editing arrives as an Enter
            // press and the key is up again for the next frame.
            Input.SetKey(KeyCode.Return, true);
            field.onEndEdit.Invoke(text);
            Input.SetKey(KeyCode.Return, false);
            Engine.Frame();
        }
        Send("hi");
        Assert.Null(EventSystem.current.currentSelectedGameObject);
        Assert.False(chat.imgChatPanelBack.enabled);
        Assert.True(input.enabled);
        Assert.Equal("", field.text);
        Assert.Equal(0f, chat.scroll.value);
        // Removing the first player in the list changes who is master; the next line is expected
        // in red while the first stays green.
        PhotonServer.RemovePlayer(PhotonNetwork.playerList[0]);
        Engine.Frame();
        Send("gg");
        Assert.Equal(new[] { "<color=green>Ann:_</color>hi", "<color=red>Ann:_</color>gg" },
            Texts(chat.transform, 1));
        // The copied line is active even though its template's parent is not.
        Assert.True(chat.transform.GetChild(0).gameObject.activeSelf);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void DroppedConnectionRetriesThenGivesUpToTheMenu()
    {
        Language();
        // Network mode is on before the level loads; giving up is expected to switch it off.
        SaveData.staUseGameData.networkMode = true;
        SceneManager.RegisterScene("EmptyLoadScene", () => Make<RestartLevelScene>());
        Room room = null;
        // Each load of Level60 builds a new GamePhotonManager whose reconnect text starts hidden.
        SceneManager.RegisterScene("Level60", () =>
        {
            GamePhotonManager g = Make<GamePhotonManager>();
            g.reconnectObj = MakeText("Reconnect");
            g.reconnectObj.gameObject.SetActive(false);
        });
        // Connects, joins the other host's room and loads Level60. It is called again after a
        // give-up or a leave, so it reuses the room if one exists and turns network mode back on.
        void Play()
        {
            PhotonNetwork.ConnectUsingSettings("1.0");
            Engine.Frame();
            room = room ?? OpenRoom("Bob_1", "Bob", 0, 1, 3, 0);
            PhotonNetwork.JoinRoom("Bob_1");
            SaveData.staUseGameData.networkMode = true;
            SceneManager.LoadNow("Level60");
            Engine.Frame();
        }
        Play();
        Text text = Object.FindObjectOfType<GamePhotonManager>().reconnectObj;

        // A drop retries once a second with the countdown, and rejoins when the server is back.
        PhotonServer.DropConnection();
        // After three whole seconds of the 20-second limit, the countdown under the message reads
        // 20 − 3 = 17.
        Engine.Seconds(3.05f);
        Assert.True(text.gameObject.activeSelf);
        Assert.Equal("Connection lost. Reconnecting..." + System.Environment.NewLine + "17", text.text);
        PhotonServer.reachable = true;
        // One retry after the server is reachable again puts the player back in the room, which
        // then holds 2 players.
        Engine.Seconds(1f);
        Assert.True(PhotonNetwork.inRoom);
        Assert.Equal(2, room.PlayerCount);
        // The rejoin connects after it starts; the retry loop sees it at its next second.
        Engine.Seconds(1f);
        Assert.False(text.gameObject.activeSelf);
        Assert.Equal("Level60", SceneManager.GetActiveScene().name);

        // It gives up after 20 s: out of network mode, through EmptyLoadScene to the menu.
        PhotonServer.DropConnection();
        // 20.5 s lets the 20-second limit run out; EmptyLoadScene then goes on to the menu after
        // about a second.
        Engine.Seconds(20.5f);
        Assert.Equal("EmptyLoadScene", SceneManager.GetActiveScene().name);
        Assert.False(SaveData.staUseGameData.networkMode);
        Engine.Seconds(1.1f);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);

        // Leaving on purpose (disconnect, or leaving the room) goes to the menu at once.
        PhotonServer.reachable = true;
        Play();
        // The count of 2 confirms the rejoin before the deliberate leave.
        Assert.Equal(2, room.PlayerCount);
        Object.FindObjectOfType<GamePhotonManager>().DisconnectPlayer();
        // A deliberate disconnect loads EmptyLoadScene within two frames, with no countdown, and
        // the room is back to one player.
        Engine.Frames(2);
        Assert.Equal("EmptyLoadScene", SceneManager.GetActiveScene().name);
        Assert.Equal(1, room.PlayerCount);
        Play();
        PhotonNetwork.LeaveRoom();
        Engine.Frames(2);
        Assert.Equal("EmptyLoadScene", SceneManager.GetActiveScene().name);
        // Leaving the room also ends the connection.
        Assert.False(PhotonNetwork.connected);
        Assert.Equal(1, room.PlayerCount);
        Assert.Empty(Engine.errors);
    }
}
