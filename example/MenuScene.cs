// The menu scene: MainMenuControls with its buttons and panels, land and level choice, and the
// online room menu (Photon, room and player lists, chat), wired as the scene wires them: each
// Button's onClick calls its handler. Options, wardrobe and trophy room are filled in ExtrasScene.cs.
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Hashtable = ExitGames.Client.Photon.Hashtable;

static partial class Scenes
{
    /// <summary>
    /// Static, so it outlives scene loads, and Bob_1 is opened only the first time the menu is
    /// built in a run. OpenRoom does not check names, so each return to the menu would otherwise
    /// add another Bob_1.
    /// </summary>
    static bool roomOpened;

    /// <summary>
    /// The parent is set before the active state; pass active false for panels that start hidden.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        go.SetActive(active);
        return go;
    }

    static Button Btn(string name, GameObject parent, UnityAction click)
    {
        Button b = Add<Button>(name, parent);
        b.onClick.AddListener(click);
        return b;
    }

    /// <summary>
    /// Returns an inactive root whose active child, named with a Table suffix, holds an Animation.
    /// Callers keep and toggle the root.
    /// </summary>
    static GameObject Table(string name)
    {
        GameObject go = Obj(name, null, false);
        Obj(name + "Table", go).AddComponent<Animation>();
        return go;
    }

    static void BuildMenu()
    {
        Label("Title", "title");
        Add<EventSystem>("EventSystem");
        MainMenuControls m = Add<MainMenuControls>("MainMenuControls");
        m.gameObject.AddComponent<AudioSource>();
        GameObject canvas = Obj("Canvas");
        m.playButt = Btn("Play", canvas, m.PlayButton).gameObject;
        m.credButt = Btn("Credits", canvas, m.CreditsButton).gameObject;
        m.REALoptionsButton = Btn("Options", canvas, m.OptionsButtonVoid).gameObject;
        m.optionsButt = Obj("OptionsIcon", canvas);
        m.multiButt = Btn("Multiplayer", canvas, m.MultiPlayerButton).gameObject;
        m.multiOnlineButt = Btn("Online", canvas, m.MultiOnlineButton).gameObject;
        m.exitButton = Btn("Exit", canvas, m.Escape).gameObject;
        m.mainMenuFox = Btn("Wardrobe", canvas, m.CustomizeButton).gameObject;
        m.treasureRoomButton = Obj("TrophyRoom", canvas);
        m.exitPanel = Obj("ExitPanel", canvas, false);
        Btn("Yes", m.exitPanel, m.GameExit);
        // No calls the same Escape handler as the Exit button.
        Btn("No", m.exitPanel, m.Escape);
        m.creditsMenu = Obj("CreditsMenu", canvas, false);
        m.customizationMenu = Obj("Customization", canvas, false);
        m.REALoptionsMenu = Obj("OptionsMenu", canvas, false);
        m.multiPlayerMenu = Obj("MultiMenu", canvas, false);
        m.versusProgressSelectStartLvl = Obj("VsProgress", canvas, false);
        m.coopProgressSelectStartLvl = Obj("CoopProgress", canvas, false);
        m.versusSetlistEndlesMenu = Obj("VsSetlist", canvas, false);
        m.normalsetlistMenu = Obj("Setlist", canvas, false);
        m.normalprogressMenu = Obj("ProgressMenu", canvas, false);
        // Range(1, 4) yields 1 to 4, so this makes four inactive objects, SetlistLand1 to
        // SetlistLand4, under the setlist menu.
        m.setlistLevelsNormal = Enumerable.Range(1, 4).Select(i => Obj("SetlistLand" + i, m.normalsetlistMenu, false)).ToArray();
        m.landsSelectionButtonsNormal = Obj("SetlistLands", m.normalsetlistMenu);
        // Called once the panels above are on m, before the land choice and the online menu are
        // built.
        BuildExtras(m);

        // Land choice, one level table per land, and the land backgrounds.
        m.chooseLand = Table("ChooseLand");
        m.chooseLevel = new GameObject[4];
        m.background = new GameObject[4];
        m.landBgSprite = new Sprite[4];
        m.landRibbonSprite = new Sprite[4];
        m.landBgRender = Add<Image>("LandBg", canvas);
        m.ribbonRender = Add<Image>("Ribbon", canvas);
        for (int land = 0; land < 4; land++)
        {
            // id copies land because the lambda would otherwise capture the one shared loop
            // variable, and every land button would pass 4. first is the land's first scene index:
            // land 0 gives 5 to 14, and land 3 gives 35 to 44.
            int id = land, first = 5 + 10 * land;
            LandButton lb = Btn("Land" + (land + 1), m.chooseLand, () => m.LandButton(id)).gameObject.AddComponent<LandButton>();
            lb.gameObject.AddComponent<Image>();
            // Land buttons start non-interactable. Program's click command finds only interactable
            // buttons, so these answer only once something enables them.
            lb.GetComponent<Button>().interactable = false;
            lb.nrScenyLevelu = first;
            lb.landMaxScore = 30;
            lb.imgNrLandu = Add<Image>("Number", lb.gameObject);
            lb.ScoreText = Add<Text>("LandScore" + (land + 1), lb.gameObject);
            lb.imgCherry = Obj("Cherry", lb.gameObject);
            m.chooseLevel[land] = Table("Levels" + (land + 1));
            // Ten level buttons per land, each loading its own scene index, from first to first +
            // 9.
            for (int scene = first; scene < first + 10; scene++)
            {
                LevelButton level = Add<LevelButton>("Level" + scene, m.chooseLevel[land]);
                level.gameObject.AddComponent<Image>();
                level.gameObject.AddComponent<Button>().onClick.AddListener(level.LoadLevelButton);
                level.nrScenyLevelu = scene;
                level.scoreStarText = Add<Text>("Stars" + scene, level.gameObject);
            }
            m.background[land] = Obj("Background" + (land + 1));
            m.landBgSprite[land] = new Sprite();
            m.landRibbonSprite[land] = new Sprite();
        }

        // Online: Photon, the room list with Create and Join, mode choice, and the room with its players and chat.
        GameObject prefabs = Obj("Prefabs", null, false);
        // The Photon object starts inactive, with its manager on it; the menu holds it as
        // multiOnlineScript.
        m.multiOnlineScript = Obj("Photon", null, false);
        PhotonNetworkManager net = m.multiOnlineScript.AddComponent<PhotonNetworkManager>();
        net.scriptMenu = m;
        net.maxRoomPlayer = 4;
        m.textConnStat = Obj("ConnStat", canvas, false);
        // connectText is private, so it is set by reflection. If that field is renamed, GetField
        // returns null and SetValue throws, which stops the menu build.
        typeof(PhotonNetworkManager).GetField("connectText", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(net, m.textConnStat.AddComponent<Text>());
        m.multiOnlineRoomMenu = Obj("Rooms", canvas, false);
        // Create opens the mode choice rather than a room, and it starts hidden.
        net.btnCreateRoom = Btn("Create", m.multiOnlineRoomMenu, m.SelectModeButton).gameObject;
        net.btnCreateRoom.SetActive(false);
        // The menu's own join handler runs before the network join.
        Btn("Join", m.multiOnlineRoomMenu, () => { m.MultiOnlineJoinButton(); net.JoinGame(); });
        Btn("Back", m.multiOnlineRoomMenu, net.LeaveLobbyMy);
        // The room, player and chat line templates live under the inactive Prefabs root and are
        // handed to the lists that copy them.
        RoomOnList roomLine = Add<Button>("Room", prefabs).gameObject.AddComponent<RoomOnList>();
        roomLine.GetComponent<Button>().onClick.AddListener(roomLine.ChooseRoom);
        roomLine.roomNameUI = Add<Text>("RoomName", roomLine.gameObject);
        roomLine.roomSetUI = Add<Text>("RoomSettings", roomLine.gameObject);
        roomLine.roomStarWin = Add<Text>("RoomStars", roomLine.gameObject);
        Add<LoadRoomList>("RoomList", m.multiOnlineRoomMenu).roomOnListPref = roomLine.gameObject;

        // Mode choice (a root, as LevelButton hides its root when it creates the room): versus normal on level 5.
        m.selectModeMenu = Obj("SelectMode", null, false);
        LevelButton create = Add<LevelButton>("VersusLevel5", m.selectModeMenu);
        // gameStyleID is set before LoadLevelButton runs, so that call already sees style 1.
        create.gameObject.AddComponent<Button>().onClick.AddListener(() => { SaveData.staUseGameData.gameStyleID = 1; create.LoadLevelButton(); });
        create.nrScenyLevelu = 5;
        create.scoreStarText = Add<Text>("VersusStars", create.gameObject);

        m.multiOnlinePlayerMenu = Obj("RoomPlayers", canvas, false);
        PlayerOnList playerLine = Add<PlayerOnList>("PlayerLine", prefabs);
        playerLine.PlayerNameText = Add<Text>("PlayerName", playerLine.gameObject);
        playerLine.MasterText = Add<Text>("PlayerLabel", playerLine.gameObject);
        // The template's master label and kick button start hidden.
        playerLine.MasterText.gameObject.SetActive(false);
        playerLine.btnKick = Btn("Kick", playerLine.gameObject, playerLine.RemovePlayer).gameObject;
        playerLine.btnKick.SetActive(false);
        Add<PlayerListNet>("PlayerList", m.multiOnlinePlayerMenu).playerOnListPref = playerLine.gameObject;
        EnableObjOnMaster master = Add<EnableObjOnMaster>("MasterOnly", m.multiOnlinePlayerMenu);
        master.masterObjToEnable = new[] { Btn("StartGame", m.multiOnlinePlayerMenu, () => net.StartGameNet("")).gameObject };
        Btn("LeaveRoom", m.multiOnlinePlayerMenu, net.LeaveRoomMy);
        GameObject line = Obj("ChatLine", prefabs);
        Add<Text>("ChatName", line);
        Add<Text>("ChatText", line);
        ChatMessageManager chat = Add<ChatMessageManager>("ChatContent", m.multiOnlinePlayerMenu);
        chat.gameObject.AddComponent<PhotonView>();
        chat.messageLinePref = line;
        chat.menuChat = true;
        chat.scroll = Add<Scrollbar>("ChatScroll", m.multiOnlinePlayerMenu);
        chat.inputFieldMes = Add<InputField>("ChatField", m.multiOnlinePlayerMenu);
        // Ending an edit in the field hands its text to SaveMessage.
        chat.inputFieldMes.onEndEdit.AddListener(chat.SaveMessage);
        chat.inputFieldMes.gameObject.AddComponent<InputFieldEvent>().chatScript = chat;

        // Another player's room, so that the lobby has one to join.
        if (!roomOpened)
        {
            roomOpened = true;
            // Bob is the room's only player, so he gets actor number 1 and is its master. The
            // lobby lists the room with 1 of 4 players and the four listed properties.
            PhotonServer.OpenRoom("Bob_1", new RoomOptions
            {
                MaxPlayers = 4,
                CustomRoomPropertiesForLobby = new[] { "mode", "gamestyle", "star", "lvlSelection" },
                CustomRoomProperties = new Hashtable { { "mode", 1 }, { "gamestyle", 1 }, { "star", 3 }, { "lvlSelection", 2 } },
            }, "Bob");
        }
    }
}
