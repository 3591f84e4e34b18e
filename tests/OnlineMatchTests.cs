using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>Online matches (J23-J25): this client plays, the others are put in the room by the server side.</summary>
public class OnlineMatchTests : EngineTest
{
    public OnlineMatchTests()
    {
        GamePhotonManager.isGameStart = false;
        CheckpointNet.instance = null;
        SaveData.staUseGameData.networkMode = true;
        Language();
    }

    /// <summary>The room as the lobby leaves it: this client is host (or joined), each player with its starting properties.</summary>
    static PhotonPlayer[] Room(bool host, params string[] others)
    {
        PhotonNetwork.playerName = "Ann";
        PhotonNetwork.ConnectUsingSettings("1");
        Engine.Frame();
        if (host) PhotonNetwork.CreateRoom("Ann_1", new RoomOptions { MaxPlayers = 4 }, null);
        else { PhotonServer.OpenRoom("Zed_1", new RoomOptions { MaxPlayers = 4 }, others[0]); PhotonNetwork.JoinRoom("Zed_1"); }
        foreach (string name in host ? others : others.Skip(1)) PhotonServer.AddPlayer(PhotonNetwork.room, name);
        foreach (PhotonPlayer p in PhotonNetwork.playerList)
            p.SetCustomProperties(new Hashtable { { "scoreStar", 0 }, { "time", 0f }, { "playerEnd", false }, { "playerLose", false } });
        return PhotonNetwork.playerList;
    }

    static GameObject Prefab(string name, params System.Type[] parts)
    {
        GameObject holder = GameObject.Find("Prefabs") ?? new GameObject("Prefabs");
        holder.SetActive(false);
        GameObject go = new GameObject(name);
        go.transform.SetParent(holder.transform);
        go.AddComponent<PhotonView>();
        foreach (System.Type t in parts) go.AddComponent(t);
        Resources.Register(name, go);
        return go;
    }

    /// <summary>The player prefab: a PhotonView, its name label, movement (off until the start) and a grounder.</summary>
    static GameObject PlayerPrefab()
    {
        GameObject p = Prefab("PlayerNet", typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(Animator), typeof(AudioSource));
        p.tag = "Player";
        p.AddComponent<PlayerNetOptions>().nameUpPlayer = MakeText("Name", p);
        PlayerManagerNetwork pm = p.AddComponent<PlayerManagerNetwork>();
        pm.enabled = false;
        pm.speedX = 5;
        pm.jumSpeedY = 8;
        pm.grounder = new GameObject("Grounder").transform;
        pm.grounder.SetParent(p.transform);
        pm.radius = 0.1f;
        return p;
    }

    static Text[] Texts(int n, string name) { return Enumerable.Range(0, n).Select(i => MakeText(name + i)).ToArray(); }
    static GameObject[] Objects(int n, string name, bool active = false)
    {
        return Enumerable.Range(0, n).Select(i => { GameObject g = new GameObject(name + i); g.SetActive(active); return g; }).ToArray();
    }
    static Transform[] Points(params float[] xs) { return xs.Select(x => new GameObject("P" + x).transform).Select((t, i) => { t.position = new Vector3(xs[i], 0, 0); return t; }).ToArray(); }

    /// <summary>The parts every match scene holds: camera, input, timer.</summary>
    static void SceneBase()
    {
        Make<CameraFollow>("Main Camera");
        Make<InputManagerNet>("InputManager");
        Make<LevelTimerNet>("Timer").timerText = MakeText("TimerText");
    }

    [Fact]
    public void HostStartsLevelMatchWhenAllAreReady()
    {
        SaveData.staUseGameData.gameStyleID = 1;
        SaveData.staUseGameData.modeID = 0;
        PhotonPlayer[] players = Room(true, "Bob");
        SceneBase();
        GameObject player = PlayerPrefab();
        GameObject crate = Prefab("CrateNet");
        GameObject apple = Prefab("AppleNet");

        InstantiatePlayerNet spawner = Make<InstantiatePlayerNet>("Spawner");
        spawner.SpawnPositions = Points(3, 6, 9, 12);
        spawner.PrefabsToInstantiate = new[] { player };
        InstantiateSceneObject objects = Make<InstantiateSceneObject>("SceneObjects");
        objects.cratePos = Points(20, 21);
        objects.applePos = Points(30);
        objects.specjalCratePos = objects.specjal2CratePos = objects.goldApplePos = new Transform[0];
        objects.cratePrefNet = crate;
        objects.applePrefNet = apple;

        StartGameNetwork start = Make<StartGameNetwork>("StartGame");
        start.gameObject.AddComponent<PhotonView>();
        Text tap = MakeText("Tap");
        tap.gameObject.AddComponent<FlashingText>();
        tap.gameObject.AddComponent<TapTextPlatfomNet>();
        start.tapStartText = tap.gameObject;
        start.readyPlayersTxt = MakeText("Ready");
        start.levelInfUI = new GameObject("LevelInfo");
        start.timerStartGame = MakeText("Countdown");
        start.timerStartGame.gameObject.SetActive(false);
        start.redFlare = Objects(1, "Flare")[0];
        start.playerStatUi = Objects(4, "Stat");
        foreach (GameObject g in start.playerStatUi) g.AddComponent<RectTransform>();
        start.playersName = Texts(4, "Name");
        Engine.Frame();

        Assert.Equal("The game starts when everyone is ready", tap.text);
        Assert.Equal("Ready players: 1/2", start.readyPlayersTxt.text);
        Assert.Equal(new[] { "Ann", "Bob" }, start.playersName.Take(2).Select(t => t.text));
        Assert.True(start.playerStatUi[1].activeSelf);
        Assert.False(start.playerStatUi[2].activeSelf);

        GameObject mine = InstantiatePlayerNet.localPlayer;
        Assert.Equal(new Vector3(3, 0, 0), mine.transform.position);
        Assert.True(mine.GetComponent<PhotonView>().isMine);
        Assert.Equal("Ann", mine.GetComponent<PlayerNetOptions>().nameUpPlayer.text);
        Assert.Same(mine, CameraFollow.instance.cel);
        Assert.Same(mine.GetComponent<PlayerManagerNetwork>(), InputManagerNet.instance.playerScript);
        Assert.Equal(0f, PhotonNetwork.player.CustomProperties["time"]);
        Assert.Equal(false, PhotonNetwork.player.CustomProperties["playerEnd"]);
        Assert.Equal(new[] { 20f, 21f }, Object.FindObjectsOfType<PhotonView>().Where(v => v.name == "CrateNet(Clone)").Select(v => v.transform.position.x).OrderBy(x => x));
        Assert.Single(Object.FindObjectsOfType<PhotonView>(), v => v.name == "AppleNet(Clone)" && v.ownerId == 0);
        Assert.Null(GameObject.Find("P20"));

        // Bob's copy arrives from his client: it keeps no movement and no tag.
        GameObject his = Object.Instantiate(player);
        his.GetComponent<PhotonView>().ownerId = players[1].ID;
        Engine.Frame();
        Assert.Null(his.GetComponent<PlayerManagerNetwork>());
        Assert.Equal("Untagged", his.tag);
        Assert.Same(mine, CameraFollow.instance.cel);

        // The host's key does nothing until Bob is ready; his ready reaches the master.
        Press(KeyCode.Space);
        Assert.False(start.timerStartGame.gameObject.activeSelf);
        start.photonView.RPC("AddReadyPlayer", PhotonTargets.MasterClient);
        Assert.Equal("Ready players: 2/2", start.readyPlayersTxt.text);
        Press(KeyCode.Space);
        Assert.Equal("3", start.timerStartGame.text);
        Assert.False(start.levelInfUI.activeSelf);
        Engine.Seconds(3.02f);
        Assert.Equal("GO", start.timerStartGame.text);
        Assert.True(start.redFlare.activeSelf);
        Assert.False(mine.GetComponent<PlayerManagerNetwork>().enabled);
        Engine.Seconds(0.52f);
        Assert.True(mine.GetComponent<PlayerManagerNetwork>().enabled);
        Assert.True(GamePhotonManager.isGameStart);
        Assert.False(LevelTimerNet.instance.paused);
        Engine.Seconds(0.6f);
        Assert.False(start.timerStartGame.gameObject.activeSelf);
        Assert.Empty(Engine.errors);
    }
}
