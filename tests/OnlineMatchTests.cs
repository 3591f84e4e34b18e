/*
 * Plays online matches from one client inside a simulated room. Room signs in, creates or joins a
 * room and gives every player its starting custom properties. Prefab, PlayerPrefab, Thing and the
 * other builders assemble the scene objects each match script reads. Copies owned by other players
 * are made with Copy so they wake already owned by that player, and RPC calls deliver what other
 * clients would send. Each test drives input, frames and seconds, then checks the player
 * properties, texts and objects the scripts leave. The results tests feed finished players through
 * Ends and the managers' PlayerEnd and SendDie calls.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>Online matches (J23-J25): this client plays, the others are put in the room by the server side.</summary>
public class OnlineMatchTests : EngineTest
{
    /// <summary>
    /// Static state outlives a single test, so the match-start flag, the last checkpoint and
    /// network mode are set back here, giving each test a state from before any match.
    /// </summary>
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
        // The local player is always named Ann, so her name is what every check expects for this
        // client.
        PhotonNetwork.playerName = "Ann";
        PhotonNetwork.ConnectUsingSettings("1");
        Engine.Frame();
        // As host this client creates the room and is its master. As guest, the server opens the
        // room for others[0], who becomes master, and this client joins after them.
        if (host) PhotonNetwork.CreateRoom("Ann_1", new RoomOptions { MaxPlayers = 4 }, null);
        else { PhotonServer.OpenRoom("Zed_1", new RoomOptions { MaxPlayers = 4 }, others[0]); PhotonNetwork.JoinRoom("Zed_1"); }
        // The remaining names join after this client, in order; for a guest, others[0] is skipped
        // because that player already opened the room.
        foreach (string name in host ? others : others.Skip(1)) PhotonServer.AddPlayer(PhotonNetwork.room, name);
        // Every player, local or not, starts with no stars, zero time and neither end nor lose
        // set; these are the properties the results managers read.
        foreach (PhotonPlayer p in PhotonNetwork.playerList)
            p.SetCustomProperties(new Hashtable { { "scoreStar", 0 }, { "time", 0f }, { "playerEnd", false }, { "playerLose", false } });
        return PhotonNetwork.playerList;
    }

    static GameObject Prefab(string name, params System.Type[] parts)
    {
        // All templates sit under one inactive Prefabs holder so their scripts don't wake; clones
        // made with Instantiate are roots, so they do wake.
        GameObject holder = GameObject.Find("Prefabs") ?? new GameObject("Prefabs");
        holder.SetActive(false);
        GameObject go = new GameObject(name);
        go.transform.SetParent(holder.transform);
        go.AddComponent<PhotonView>();
        foreach (System.Type t in parts) go.AddComponent(t);
        // Registered under its name so it can be loaded by that name, as
        // PhotonNetwork.Instantiate("PlayerNet") does below.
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
    /// <summary>
    /// Each point is named P plus its x, which is how the crate check finds that the used crate
    /// points were destroyed.
    /// </summary>
    static Transform[] Points(params float[] xs) { return xs.Select(x => new GameObject("P" + x).transform).Select((t, i) => { t.position = new Vector3(xs[i], 0, 0); return t; }).ToArray(); }

    /// <summary>The parts every match scene holds: camera, input, timer.</summary>
    static void SceneBase()
    {
        // These singletons have to exist before the player spawns, because spawning links the
        // player to CameraFollow.instance and InputManagerNet.instance.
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
        // Four spawn points at x 3, 6, 9 and 12; the host is expected at the first one.
        spawner.SpawnPositions = Points(3, 6, 9, 12);
        spawner.PrefabsToInstantiate = new[] { player };
        InstantiateSceneObject objects = Make<InstantiateSceneObject>("SceneObjects");
        objects.cratePos = Points(20, 21);
        objects.applePos = Points(30);
        // The special crate and gold apple lists are empty arrays rather than null.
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
        // This one frame runs the scripts' start: the spawner places this client's player, the
        // scene objects are created and the lobby texts are filled.
        Engine.Frame();

        // The ready count starts at 1 of 2 because the host counts itself, and Bob is not counted
        // until his AddReadyPlayer reaches the master.
        Assert.Equal("The game starts when everyone is ready", tap.text);
        Assert.Equal("Ready players: 1/2", start.readyPlayersTxt.text);
        Assert.Equal(new[] { "Ann", "Bob" }, start.playersName.Take(2).Select(t => t.text));
        // Status rows are shown only for the two players, so rows 2 and 3 stay hidden.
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
        // Crates come out at their points' x in either order, so the positions are sorted before
        // comparing.
        Assert.Equal(new[] { 20f, 21f }, Object.FindObjectsOfType<PhotonView>().Where(v => v.name == "CrateNet(Clone)").Select(v => v.transform.position.x).OrderBy(x => x));
        // The apple is a scene object with owner 0, not owned by the player who created it.
        Assert.Single(Object.FindObjectsOfType<PhotonView>(), v => v.name == "AppleNet(Clone)" && v.ownerId == 0);
        // The crate point objects themselves are gone after spawning.
        Assert.Null(GameObject.Find("P20"));

        // Bob's copy arrives from his client: it keeps no movement and no tag.
        GameObject his = Object.Instantiate(player);
        // The owner is set before the next frame, when the copy's Start runs, so its scripts treat
        // it as Bob's.
        his.GetComponent<PhotonView>().ownerId = players[1].ID;
        Engine.Frame();
        Assert.Null(his.GetComponent<PlayerManagerNetwork>());
        Assert.Equal("Untagged", his.tag);
        Assert.Same(mine, CameraFollow.instance.cel);

        // The host's key does nothing until Bob is ready; his ready reaches the master.
        Press(KeyCode.Space);
        // Pressed while only the host is ready, the key leaves the countdown text hidden.
        Assert.False(start.timerStartGame.gameObject.activeSelf);
        // MasterClient is this client, so the count updates at once.
        start.photonView.RPC("AddReadyPlayer", PhotonTargets.MasterClient);
        Assert.Equal("Ready players: 2/2", start.readyPlayersTxt.text);
        Press(KeyCode.Space);
        // The second press starts the countdown at 3 and hides the level info panel.
        Assert.Equal("3", start.timerStartGame.text);
        Assert.False(start.levelInfUI.activeSelf);
        // After just over 3 s the text reads GO but movement is still off. Movement turns on about
        // half a second later, together with the start flag and the unpaused timer, and the
        // countdown text hides after another 0.6 s.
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

    /// <summary>Another client's copy of a prefab, owned by that player from its first wake.</summary>
    static GameObject Copy(GameObject prefab, int owner, float x)
    {
        PhotonView view = prefab.GetComponent<PhotonView>();
        // The owner is set on the template before cloning so the clone's Awake already sees the
        // other player as owner. The template goes back to 0 so later instances are local again.
        view.ownerId = owner;
        GameObject copy = Object.Instantiate(prefab, new Vector3(x, 0, 0), Quaternion.identity);
        view.ownerId = 0;
        return copy;
    }

    /// <summary>An endless scene piece: two animated layers under one root.</summary>
    static GameObject Piece(string name, GameObject piece)
    {
        piece.name = name;
        Make<Animator>("Front", piece); Make<Animator>("Back", piece);
        return piece;
    }

    static string[] Pieces()
    {
        // Lists the root objects that have animated children, ordered by x, as name@x. Start
        // pieces are children of the scroll and templates are children of the Prefabs holder, so
        // only spawned piece clones are listed.
        return Object.FindObjectsOfType<Animator>().Select(a => a.transform.parent).Where(t => t != null && t.parent == null).Distinct()
            .OrderBy(t => t.position.x).Select(t => t.name + "@" + t.position.x).ToArray();
    }

    [Fact]
    public void EndlessVersusSharesSceneOrderScoresAndSpectates()
    {
        SaveData.staUseGameData.gameStyleID = 0;
        SaveData.staUseGameData.modeID = 0;
        PhotonPlayer[] players = Room(true, "Bob");
        SceneBase();
        GameObject cam = GameObject.Find("Main Camera");
        cam.AddComponent<Camera>();
        cam.tag = "MainCamera";
        GameObject player = PlayerPrefab();
        // Endless mode with speedX 25 covers a lot of ground quickly; the 1.4 s of input below
        // runs well past the three start pieces.
        player.GetComponent<PlayerNetOptions>().endlessMode = true;
        player.GetComponent<PlayerManagerNetwork>().speedX = 25;
        ScoreCountEndless score = Make<ScoreCountEndless>("Scripts");
        score.gameObject.AddComponent<PhotonView>();
        score.gameObject.AddComponent<AudioSource>();
        score.scoreNet = score.vsMode = true;
        score.playersScore = Texts(2, "PScore");
        // The apple at x 5 lies on Ann's path and is worth applePoint 2, the score checked after
        // the run.
        ApplePointEndless apple = Thing<ApplePointEndless>("Apple", 5);
        apple.gameObject.AddComponent<SpriteRenderer>(); apple.gameObject.AddComponent<ParticleSystem>();
        apple.applePoint = 2;
        ToxicWave wave = Make<ToxicWave>("Wave");
        // The wave starts disabled at x -20. The countdown enables it, after which it is expected
        // past x -15.
        wave.enabled = false;
        wave.endMenu = Objects(1, "EndMenu")[0];
        wave.transform.position = new Vector3(-20, 0, 0);

        // The scroll follows the camera: three start pieces, then pieces from the shared order.
        ScrollingObjectMulti scroll = Make<ScrollingObjectMulti>("Scroll");
        // Three start pieces under the scroll at x 0, 10 and 20, one backgroundSize apart, so new
        // pieces continue from x 30.
        for (int i = 0; i < 3; i++) Piece("Start" + i, new GameObject()).transform.SetParent(scroll.transform);
        for (int i = 0; i < 3; i++) scroll.transform.GetChild(i).position = new Vector3(10 * i, -1, 0);
        scroll.backgroundSize = 10;
        // There are six piece prefabs, but lotSceneRandom 5 limits the shared order to indices 0
        // to 4.
        scroll.prefBackgrundAll = Enumerable.Range(0, 6).Select(i => Piece("Scene" + i, Prefab("Scene" + i))).ToArray();
        // The scroll follows the camera, so when spectating moves the camera, pieces are built
        // around the watched player.
        scroll.player = cam.transform;

        InstantiatePlayerNet spawner = Make<InstantiatePlayerNet>("Spawner");
        spawner.instPlayerEndless = true;
        spawner.SpawnPositions = Points(0);
        spawner.PrefabsToInstantiate = new[] { player };
        StartEndlessNetwork start = Make<StartEndlessNetwork>("StartGame");
        start.gameObject.AddComponent<PhotonView>();
        start.readyPlayersTxt = MakeText("Ready");
        start.levelInfUI = new GameObject("LevelInfo");
        start.timerStartGame = MakeText("Countdown");
        start.redFlare = Objects(1, "Flare")[0];
        start.playerStatUi = Objects(2, "Stat");
        start.playersName = Texts(2, "Name");
        start.toxicWaveScript = wave;
        start.lotSceneRandom = 5;
        start.scrollingObject = scroll;
        // On this frame the host draws the random piece order;
        // RandomSceneScroll.sceneRandEndlArray holds the same array as the start script.
        Engine.Frame();

        Assert.Equal("Ready Players: 1/2", start.readyPlayersTxt.text);
        Assert.Equal(new[] { "Ann", "Bob" }, start.playersName.Select(t => t.text));
        Assert.True(start.playerStatUi[1].activeSelf);
        int[] order = RandomSceneScroll.sceneRandEndlArray;
        Assert.Equal(start.sceneRandEndlArray, order);
        // The order has to use more than one index, all below lotSceneRandom 5.
        Assert.True(order.Distinct().Count() > 1 && order.All(i => i >= 0 && i < 5));
        GameObject mine = InstantiatePlayerNet.localPlayer;
        Assert.Same(mine.GetComponent<Rigidbody2D>(), ToxicWave.instance.rbPlayer);
        // Bob's copy at x 47 loses its Rigidbody2D and has its collider turned off, so physics
        // runs only for Ann's player here.
        GameObject his = Copy(player, players[1].ID, 47);
        Engine.Frame();
        Assert.False(his.GetComponent<BoxCollider2D>().enabled);
        Assert.Null(his.GetComponent<Rigidbody2D>());

        start.photonView.RPC("AddReadyPlayer", PhotonTargets.MasterClient);
        Assert.Equal("Ready Players: 2/2", start.readyPlayersTxt.text);
        Press(KeyCode.Space);
        Assert.Equal("3", start.timerStartGame.text);
        // 3.52 s covers the 3 s countdown and the half second after GO.
        Engine.Seconds(3.52f);
        Assert.True(mine.GetComponent<PlayerManagerNetwork>().enabled);
        Assert.True(wave.enabled);
        Assert.True(GamePhotonManager.isGameStart);

        // Ann runs 35 m: the new pieces come in the shared order; her apple shows per player.
        Input.SetAxis("Horizontal", 1);
        Engine.Seconds(1.4f);
        Input.SetAxis("Horizontal", 0);
        Assert.True(wave.transform.position.x > -15);
        // Pieces follow the shared order from x 30: piece i is Scene plus order[i] at 30 + 10 × i,
        // giving 30, 40 and 50 for i = 0, 1, 2.
        Assert.Equal(new[] { 0, 1, 2 }.Select(i => "Scene" + order[i] + "(Clone)@" + (30 + 10 * i)), Pieces().Where(n => n.StartsWith("Scene")));
        // Ann's score is the apple's applePoint of 2.
        Assert.Equal(2, PhotonNetwork.player.GetScore());
        players[1].SetScore(3);
        // ActualAllScore, sent to all clients, writes each player's score into that player's row:
        // x 2 for Ann and x 3 for Bob.
        score.photonView.RPC("ActualAllScore", PhotonTargets.All);
        Assert.Equal(new[] { "x 2", "x 3" }, score.playersScore.Select(t => t.text));

        // Watching the other players: the camera goes to Bob, and the pieces are built where he is.
        ChangeSeePlayer see = Make<ChangeSeePlayer>("SeeOther");
        Engine.Frame();
        // ChangePlayer switches the camera target to Bob, and the camera jumps to his x 47 at z
        // -10.
        see.ChangePlayer();
        Assert.Same(his, CameraFollow.instance.cel);
        Assert.Equal(new Vector3(47, 0, -10), cam.transform.position);
        Engine.Frame();
        // After a frame the pieces around x 47 are rebuilt: order[1] to order[3] at 40, 50 and 60,
        // and the piece at 30 is gone.
        Assert.Equal(new[] { 1, 2, 3 }.Select(i => "Scene" + order[i] + "(Clone)@" + (30 + 10 * i)), Pieces());
        see.ChangePlayer();
        Assert.Same(mine, CameraFollow.instance.cel);

        // The other endless player script: copies named and tagged by owner, only Ann's moves, the scroll follows hers.
        GameObject p1 = Prefab("PlayerNet1", typeof(Rigidbody2D), typeof(Animator), typeof(AudioSource));
        PlayerManagerNetwork1 pm1 = p1.AddComponent<PlayerManagerNetwork1>();
        pm1.name = MakeText("Label", p1);
        pm1.grounder = p1.transform;
        pm1.speedX = 5;
        // Ann's copy comes from PhotonNetwork.Instantiate, so it is hers; Bob's comes from Copy.
        GameObject mine1 = PhotonNetwork.Instantiate("PlayerNet1", Vector3.zero, Quaternion.identity, 0);
        GameObject his1 = Copy(p1, players[1].ID, 0);
        Input.SetAxis("Horizontal", 1);
        Engine.Seconds(0.2f);
        Assert.Equal(new[] { "Player1", "Player2" }, new[] { mine1.tag, his1.tag });
        Assert.Equal(new[] { "Ann", "Bob" }, new[] { mine1, his1 }.Select(g => g.GetComponentInChildren<Text>().text));
        Assert.Equal("Bob", SaveData.staUseGameData.playerData[1].playerName);
        Assert.Null(his1.GetComponent<PlayerManagerNetwork1>());
        // Only the local copy moves under the input; Bob's copy has no movement script and stays
        // at x 0.
        Assert.True(mine1.transform.position.x > 0.5f && his1.transform.position.x == 0);
        Assert.Same(mine1.transform, scroll.player);
        Assert.Empty(Engine.errors);

        // A guest (ID 2) names the rows by ID too, as ActualAllScore fills them.
        Engine.Reset();
        // Reset clears the host room. This client then joins Zed's room as guest, so Zed is master
        // and comes first in the rows.
        Room(false, "Zed");
        start = Make<StartEndlessNetwork>("StartGame");
        start.gameObject.AddComponent<PhotonView>();
        start.playerStatUi = Objects(2, "Stat");
        start.playersName = Texts(2, "Name");
        Engine.Frame();
        Assert.Equal(new[] { "Zed", "Ann" }, start.playersName.Select(t => t.text));
        Assert.True(start.playerStatUi.All(g => g.activeSelf));
    }

    static T Thing<T>(string name, float x, string tag = "Untagged", bool trigger = true) where T : Component
    {
        T c = Make<T>(name);
        c.gameObject.tag = tag;
        c.transform.position = new Vector3(x, 0, 0);
        // A PhotonView is added only if the component didn't bring one, so an object never holds
        // two.
        if (c.GetComponent<PhotonView>() == null) c.gameObject.AddComponent<PhotonView>();
        // Triggers by default for pickups and switches; enemies and solid objects pass trigger
        // false.
        c.gameObject.AddComponent<BoxCollider2D>().isTrigger = trigger;
        return c;
    }

    /// <summary>The scene's team counter, as ScoreCount in net mode.</summary>
    static ScoreCount NetScore(bool vs)
    {
        // MaxLvlScoreApple 2 and MaxLvlScoreGoldApple 1 are the level totals; the apple total
        // appears after the slash, as in x 1 / 2.
        ScoreCount score = Make<ScoreCount>("Score");
        score.gameObject.AddComponent<PhotonView>();
        score.gameObject.AddComponent<AudioSource>();
        score.scoreNet = true;
        score.vsMode = vs;
        score.MaxLvlScoreApple = 2;
        score.MaxLvlScoreGoldApple = 1;
        score.txtAppleScore = MakeText("Apples");
        score.txtGoldAppleScore = MakeText("Golds");
        score.playersScoreNormal = Texts(4, "PApples");
        score.playersScoreGold = Texts(4, "PGolds");
        return score;
    }

    [Fact]
    public void CoopPlayerCollectsDiesAtCheckpointAndFinishes()
    {
        SaveData.staUseGameData.gameStyleID = 1;
        SaveData.staUseGameData.modeID = 1;
        Room(true, "Bob");
        SceneBase();
        PlayerPrefab();
        // The Boom effect is loaded by the path Prefab/Boom, so it is registered under that path
        // as well as under its own name.
        Resources.Register("Prefab/Boom", Prefab("Boom"));
        ScoreCount score = NetScore(false);
        ManagerNetworkNormalCoop manager = Make<ManagerNetworkNormalCoop>("Manager");
        manager.gameObject.AddComponent<PhotonView>();
        manager.levInfoAppNoAppGoTime = Texts(5, "Info");
        manager.playerEndText = Objects(1, "EndText")[0];
        manager.endCameSeeOtherPlayer = Objects(1, "SeeOther")[0];

        // Layout along x: the acid at -1.5 and the sign at -3 lie behind the start; apple 1, gold
        // 1.5, checkpoint 2.5 and water 4.5 lie ahead; blob 30 and fly 40 are out of reach.
        ApplePointNet apple = Thing<ApplePointNet>("Apple", 1);
        apple.gameObject.AddComponent<SpriteRenderer>();
        apple.getPoint = Prefab("GetPoint");
        ApplePointNet gold = Thing<ApplePointNet>("Gold", 1.5f);
        gold.gameObject.AddComponent<SpriteRenderer>();
        gold.goldApple = true;
        gold.goldTexts = new Sprite[4];
        gold.goldTextHolder = Make<SpriteRenderer>("GoldText", gold.gameObject);
        gold.getPointArea = Objects(1, "Area")[0];
        gold.getPointArea.transform.SetParent(gold.transform);
        CheckpointNet checkpoint = Thing<CheckpointNet>("Checkpoint", 2.5f);
        checkpoint.sign = Objects(1, "Flag")[0];
        Thing<Transform>("Water", 4.5f, "GROUND");
        Thing<Transform>("Sign", -3, "SIGNLVL");
        AcidLockOff acid = Thing<AcidLockOff>("Acid", -1.5f);
        acid.gameObject.AddComponent<Animator>();
        BlobWalk blob = Thing<BlobWalk>("Blob", 30, "Untagged", false);
        blob.gameObject.AddComponent<Rigidbody2D>();
        blob.gameObject.AddComponent<SpriteRenderer>();
        Make<ParticleSystem>("Splash", blob.gameObject);
        blob.krokiPrawo = blob.krokiLewo = 5;
        EnemieAstroFly fly = Thing<EnemieAstroFly>("Fly", 40, "Untagged", false);
        fly.gameObject.AddComponent<Animator>(); fly.gameObject.AddComponent<ParticleSystem>(); fly.gameObject.AddComponent<SpriteRenderer>();
        new GameObject("Ball").transform.SetParent(fly.transform);
        Engine.Frame();

        // The player is created after the scene's first frame and stored as localPlayer by hand,
        // which is what the spawner does in the first test.
        GameObject mine = InstantiatePlayerNet.localPlayer = PhotonNetwork.Instantiate("PlayerNet", Vector3.zero, Quaternion.identity, 0);
        PlayerManagerNetwork pm = mine.GetComponent<PlayerManagerNetwork>();
        Engine.Frame();
        Assert.True(pm.normalCoop);
        Engine.Frames(5);
        Assert.Equal(30f, blob.transform.position.x);   // enemies wait for the shared timer
        fly.KillBlob();                                  // a stomp removes it on every client
        Assert.True(fly.GetComponent<ParticleSystem>().isPlaying);
        // Enabling movement and unpausing the timer by hand does what the start countdown does in
        // the first test.
        pm.enabled = true;
        LevelTimerNet.instance.paused = false;
        Input.SetAxis("Horizontal", 1);
        Engine.Seconds(0.4f);
        Assert.True(blob.transform.position.x > 30);
        // The score packs apples in hundreds and gold apples in units, so one apple and one gold
        // make 101.
        Assert.Equal(101, PhotonNetwork.player.GetScore());
        // The team apple text puts the count and the MaxLvlScoreApple total on two lines.
        Assert.Equal("x 1" + System.Environment.NewLine + "/2", score.txtAppleScore.text);
        // The gold text is expected green once 1 gold is taken out of MaxLvlScoreGoldApple 1.
        Assert.Equal(Color.green, score.txtGoldAppleScore.color);
        // Per-player rows: Ann's row shows her apple, Bob's shows none.
        Assert.Equal(new[] { "x 1", "x 0" }, score.playersScoreNormal.Take(2).Select(t => t.text));
        Assert.Equal("x 1", score.playersScoreGold[0].text);
        Assert.Null(GameObject.Find("Apple"));
        // Taking the gold apple shows its getPointArea child.
        Assert.True(gold.getPointArea.activeSelf);

        // The checkpoint is taken, then the water costs an apple and sends the player back to it.
        Engine.Seconds(0.4f);
        Assert.Same(checkpoint, CheckpointNet.instance);
        Assert.True(checkpoint.sign.activeSelf);
        Engine.Seconds(0.2f);
        Input.SetAxis("Horizontal", -1);
        // The water at 4.5 costs 100, leaving 1, and puts the player back near the checkpoint at
        // 2.5; the left input set above then heads her back.
        Assert.InRange(mine.transform.position.x, 2.5f, 3f);
        Assert.Equal(1, PhotonNetwork.player.GetScore());
        Assert.Equal("x 0", score.playersScoreNormal[0].text);
        // LevelScoreApple drops from 1 to 0 with the lost apple.
        Assert.Equal(0, score.LevelScoreApple);

        // Back past the acid switch to the sign: the time and end flag are published, the copy goes.
        Engine.Seconds(1.2f);
        // Passing the acid switch at -1.5 sets its Off flag. Reaching the sign at -3 ends this
        // player: the copy is deactivated, and playerEnd and a time over 100 are published.
        Assert.True(acid.GetComponent<Animator>().GetBool("Off"));
        Assert.False(mine.activeSelf);
        Assert.True(InstantiatePlayerNet.playerEnd);
        Assert.Equal(true, PhotonNetwork.player.CustomProperties["playerEnd"]);
        Assert.True((float)PhotonNetwork.player.CustomProperties["time"] > 100);
        Assert.True(manager.playerEndText.activeSelf);

        // KillBlob plays the Splash child's particles, and the blob is destroyed within 2.1 s.
        blob.KillBlob();
        Assert.True(blob.GetComponentInChildren<ParticleSystem>().isPlaying);
        Engine.Seconds(2.1f);
        Assert.True(blob == null);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void WinterVersusGuestSwapsOutfitsBreaksBoxesTakesCratesAndKills()
    {
        SaveData.staUseGameData.gameStyleID = 1;
        SaveData.staUseGameData.modeID = 0;
        // One list serves for hats, shirts and suits, so owning item 0 counts in all three.
        SaveData.staUseGameData.boughtHats = new System.Collections.Generic.List<int> { 0 };
        SaveData.staUseGameData.boughtShirts = SaveData.staUseGameData.boughtSuits = SaveData.staUseGameData.boughtHats;
        // The saved outfit is item 1 in each slot, and it is still read as 1, 1, 1 even though
        // only item 0 is bought.
        PlayerPrefs.SetInt("hatID", 1); PlayerPrefs.SetInt("shirtID", 1); PlayerPrefs.SetInt("suitID", 1);
        // As guest, players[0] is Zed, the master, and players[1] is this client.
        PhotonPlayer[] players = Room(false, "Zed");
        SceneBase();
        Make<AudioSource>("Scripts");
        ScoreCount score = NetScore(true);
        // 201 is 2 apples and 1 gold for Zed, shown in his row after Ann's run.
        players[0].SetScore(201);
        GameObject player = PlayerPrefab();
        player.GetComponent<PlayerManagerNetwork>().winterPlayer = true;
        // Nine renderers: 0-1 for hats, 2 for the shirt, 3 and 4 for sleeves, and 4 to 8 for the
        // five suit renderers.
        SpriteRenderer[] r = Enumerable.Range(0, 9).Select(i => Make<SpriteRenderer>("R" + i, player)).ToArray();
        Customizable_Character c = player.AddComponent<Customizable_Character>();
        c.hatRenderers = r.Take(2).ToArray(); c.shirtRenderer = r[2]; c.rightSleve = r[3]; c.leftSleve = r[4]; c.suitRenderers = r.Skip(4).ToArray();
        CustomizationControll wear = player.AddComponent<CustomizationControll>();
        wear.netMode = true;
        wear.price = new float[3];
        // Two sprites per slot match item IDs 0 and 1, while the suits array has ten.
        wear.hats = wear.shirts = wear.rightSleves = wear.leftSleves = new[] { new Sprite(), new Sprite() };
        wear.suits = Enumerable.Range(0, 10).Select(i => new Sprite()).ToArray();
        Resources.Register("Prefab/SnowBoxFlashNet", Prefab("SnowBoxFlashNet"));
        // Along x from Ann's -1: snow box at 1, crate at 2.5, apple at 3.5 and blob at 6, with its
        // kill spot at its centre.
        SnowBoxNet box = Thing<SnowBoxNet>("SnowBox", 1, "SNOWBOX", false);
        setNewOwner crate = Thing<setNewOwner>("Crate", 2.5f, "CRATE", false);
        ApplePointNet apple = Thing<ApplePointNet>("Apple", 3.5f);
        apple.gameObject.AddComponent<SpriteRenderer>();
        apple.getPoint = Prefab("GetPoint");
        EnemieWinterJump blob = Thing<EnemieWinterJump>("Blob", 6, "Untagged", false);
        blob.gameObject.AddComponent<Rigidbody2D>(); blob.gameObject.AddComponent<Animator>();
        blob.gameObject.AddComponent<ParticleSystem>(); blob.gameObject.AddComponent<SpriteRenderer>();
        blob.walkDist = 5;
        Make<BlobWinterKillSpot>("KillSpot", blob.gameObject).gameObject.AddComponent<BoxCollider2D>().transform.localPosition = Vector3.zero;
        Engine.Frame();

        // This client's player reads its own outfit as it wakes and sends it; Zed's arrives by his reply.
        GameObject mine = PhotonNetwork.Instantiate("PlayerNet", new Vector3(-1, 0, 0), Quaternion.identity, 0);
        Assert.Same(wear.hats[1], mine.GetComponent<Customizable_Character>().hatRenderers[0].sprite);
        // Outfit IDs are kept per player ID, and this guest is ID 2.
        PlayerData d = SaveData.staUseGameData.playerData[2];
        Assert.Equal(new[] { 1, 1, 1 }, new[] { d.hatID, d.shirtID, d.suitID });
        GameObject his = Copy(player, players[0].ID, -5);
        Engine.Frame();
        // The reply names hat 0, shirt 1 and suit 0; sent to All, it reaches this client's copy of
        // Zed.
        his.GetComponent<PhotonView>().RPC("LoadNetworkSuit", PhotonTargets.All, new[] { 0, 1, 0 });
        Customizable_Character hc = his.GetComponent<Customizable_Character>();
        Assert.Equal(new[] { wear.hats[0], wear.shirts[1], wear.suits[0] }, new[] { hc.hatRenderers[1].sprite, hc.shirtRenderer.sprite, hc.suitRenderers[0].sprite });
        // Zed's shirt 1 is stored at playerData[1], his ID.
        Assert.Equal(1, SaveData.staUseGameData.playerData[1].shirtID);

        // The blob waits for the shared timer; Ann slides right through the box, the crate, the apple and the blob.
        Engine.Frames(5);
        Assert.Equal(6f, blob.transform.position.x);
        mine.GetComponent<PlayerManagerNetwork>().enabled = true;
        LevelTimerNet.instance.paused = false;
        Input.SetAxis("Horizontal", 1);
        // After 0.5 s the box has been hit and its flash effect spawned; 0.3 s later the box is
        // gone.
        Engine.Seconds(0.5f);
        Assert.NotNull(GameObject.Find("SnowBoxFlashNet(Clone)"));
        Engine.Seconds(0.3f);
        Assert.True(box == null);
        // Touching the crate hands its PhotonView to this client, players[1].
        Assert.True(crate.GetComponent<PhotonView>().isMine);
        Assert.Equal(players[1].ID, crate.GetComponent<PhotonView>().ownerId);
        // Rows are per player: Zed keeps his seeded 2 and 1, and Ann has the apple she took at
        // 3.5.
        Assert.Equal(new[] { "x 2", "x 1" }, score.playersScoreNormal.Take(2).Select(t => t.text));
        Assert.Equal(new[] { "x 1", "x 0" }, score.playersScoreGold.Take(2).Select(t => t.text));
        Assert.True(blob.transform.position.x > 6);
        // The blob is killed: its particles play and its Rigidbody2D is removed, and it is
        // destroyed within another 0.5 s.
        Engine.Seconds(0.8f);
        Assert.True(blob.GetComponent<ParticleSystem>().isPlaying);
        Assert.Null(blob.GetComponent<Rigidbody2D>());
        Engine.Seconds(0.5f);
        Assert.True(blob == null);

        // On the ground she speeds up past speedX, then turns back against her slide.
        PlayerManagerNetwork pm = mine.GetComponent<PlayerManagerNetwork>();
        // Her slide velocity is cleared, and a 1000-wide floor on layer 8, matching the ground
        // mask 1 << 8, is placed 0.5 below her so she counts as grounded.
        mine.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        pm.acceleration = 30;
        pm.ground = 1 << 8;
        Make<BoxCollider2D>("Floor").size = new Vector2(1000, 1);
        GameObject.Find("Floor").layer = 8;
        GameObject.Find("Floor").transform.position = mine.transform.position - new Vector3(0, 0.5f, 0);
        Engine.Seconds(0.2f);
        Input.SetAxis("Horizontal", -1);
        Engine.Seconds(0.5f);
        // Half a second of left input is enough to turn her x velocity negative.
        Assert.True(mine.GetComponent<Rigidbody2D>().velocity.x < 0);
        Assert.Empty(Engine.errors);
    }

    /// <summary>Rows under one hidden table panel.</summary>
    static GameObject[] Rows(int n, string name)
    {
        GameObject panel = new GameObject(name);
        GameObject[] rows = Objects(n, name + "Row");
        foreach (GameObject r in rows) r.transform.SetParent(panel.transform);
        // Rows start inactive (the Objects default) under a hidden panel; the results checks look
        // for the panel being shown.
        panel.SetActive(false);
        return rows;
    }

    /// <summary>A standings slot: avatar, name, stars, two winner marks and the bar, under a hidden panel.</summary>
    static GameObject[] Place(string name)
    {
        GameObject[] slot = Rows(6, name);
        SpriteRenderer r = slot[0].AddComponent<SpriteRenderer>();
        Customizable_Character c = slot[0].AddComponent<Customizable_Character>();
        c.hatRenderers = new[] { r, r };
        c.shirtRenderer = c.rightSleve = c.leftSleve = r;
        c.suitRenderers = new[] { r, r, r, r, r };
        slot[0].AddComponent<CustomizationControllMultiPlayer>().character = c;
        // Only the avatar, name, stars and bar are activated; the two winner marks and the panel
        // stay hidden.
        slot[0].SetActive(true);
        slot[1].AddComponent<Text>(); slot[2].AddComponent<Text>(); slot[5].AddComponent<Image>();
        slot[1].SetActive(true); slot[2].SetActive(true); slot[5].SetActive(true);
        return slot;
    }

    /// <summary>What every results screen finds: the clouds' sound and the outfits' wardrobe.</summary>
    static void ResultsBase()
    {
        // The sound sits on a child named Sound under Clouds; the checks reach it through
        // GetComponentInChildren to read its mute flag.
        Make<AudioSource>("Sound", new GameObject("Clouds"));
        // One sprite per slot and five suits, matching the renderer counts Place gives each
        // avatar.
        CutomizationMultiHolder w = Make<CutomizationMultiHolder>("GAMECTRL");
        w.hats = w.shirts = w.rightSleves = w.leftSleves = new Sprite[1];
        w.suits = new Sprite[5];
    }

    static Text StarsToWin()
    {
        // The Translate uses the apples key with one number and is expected to read Apples: 3 when
        // starToWin is 3.
        Text t = MakeText("StarsToWin");
        Translate tr = t.gameObject.AddComponent<Translate>();
        tr.localizationKey = "apples";
        tr.numbers = new float[1];
        return t;
    }

    /// <summary>
    /// Marks a player as finished with a time, a score in the same hundreds-for-apples packing, and
    /// the stars already won.
    /// </summary>
    static void Ends(PhotonPlayer p, float time, int score, int stars = 0)
    {
        p.SetScore(score);
        p.SetCustomProperties(new Hashtable { { "time", time }, { "playerEnd", true }, { "scoreStar", stars } });
    }

    [Fact]
    public void LevelVersusResultsShareTiedStarsAndEndTheSeries()
    {
        SaveData.staUseGameData.gameStyleID = 1;
        // Three stars win the series.
        SaveData.staUseGameData.starToWin = 3;
        PhotonPlayer[] players = Room(true, "Bob");
        ResultsBase();
        ManagerNetworkNormalVS m = Make<ManagerNetworkNormalVS>("Manager");
        m.gameObject.AddComponent<PhotonView>();
        m.txtStarToWin = StarsToWin();
        m.playerEndText = Objects(1, "EndText")[0];
        m.endCameSeeOtherPlayer = Objects(1, "SeeOther")[0];
        m.endGameUI = Objects(1, "EndGame")[0];
        m.plaEndUI = Rows(4, "Table");
        m.pScoreTextEnd = Texts(4, "S"); m.pScoreGoldText = Texts(4, "G"); m.pNameTextEnd = Texts(4, "N"); m.pTimeTextEnd = Texts(4, "T");
        m.starObjP1 = Objects(3, "StarA"); m.starObjP2 = Objects(3, "StarB"); m.starObjP3 = Objects(3, "StarC"); m.starObjP4 = Objects(3, "StarD");
        m.score1Place = Place("First"); m.score2Place = Place("Second"); m.score3Place = Place("Third"); m.score4Place = Place("Fourth");
        Engine.Frame();
        Assert.Equal("Apples: 3", m.txtStarToWin.text);

        // Bob is already in; Ann ties his apples, has more gold, and is slower.
        Ends(players[1], 11000f, 302);
        // Bob finishes at 11000 with 302 (3 apples, 2 gold); Ann finishes at 12345 with 305 (3
        // apples, 5 gold) and one star from before.
        Ends(players[0], 12345f, 305, 1);
        // PlayerEnd followed by SendDie to the master runs the count for both finished players.
        m.PlayerEnd();
        m.photonView.RPC("SendDie", PhotonTargets.MasterClient);
        Assert.True(GameObject.Find("Clouds").GetComponentInChildren<AudioSource>().mute);
        Assert.True(m.plaEndUI[0].transform.parent.gameObject.activeSelf);
        Assert.Equal(new[] { "x 3", "x 3" }, m.pScoreTextEnd.Take(2).Select(t => t.text));
        Assert.Equal(new[] { "x 5", "x 2" }, m.pScoreGoldText.Take(2).Select(t => t.text));
        // Times print as minutes, seconds and hundredths taken from the packed value: 12345 gives
        // 1:23:45 and 11000 gives 1:10:0, with no zero padding.
        Assert.Equal(new[] { "1:23:45", "1:10:0" }, m.pTimeTextEnd.Take(2).Select(t => t.text));
        // Both tied players show two stars for this round.
        Assert.Equal(new[] { true, true, false }, m.starObjP1.Select(g => g.activeSelf));
        Assert.Equal(new[] { true, true, false }, m.starObjP2.Select(g => g.activeSelf));

        // The standings open after 2 s. Ann's 1 + 2 = 3 stars reach starToWin, so she is first
        // with the winner mark and the series is over; Bob's 2 of 3 fills his bar to 2/3.
        Engine.Seconds(2.1f);
        Assert.True(m.endGameUI.activeSelf);
        Assert.Equal("Ann", m.score1Place[1].GetComponent<Text>().text);
        Assert.Equal("3", m.score1Place[2].GetComponent<Text>().text);
        Assert.True(m.score1Place[3].activeSelf);
        Assert.Equal("2", m.score2Place[2].GetComponent<Text>().text);
        Assert.False(m.score2Place[3].activeSelf);
        Assert.Equal(2 / 3f, m.score2Place[5].GetComponent<Image>().fillAmount, 3);
        Assert.True(SaveData.staUseGameData.multiPlayerEnd1Game);
        Assert.Equal(3, PhotonNetwork.player.CustomProperties["scoreStar"]);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void EndlessVersusRanksByApplesWithSharedPlaces()
    {
        SaveData.staUseGameData.gameStyleID = 0;
        SaveData.staUseGameData.starToWin = 5;
        // Three players this time: host Ann with Bob and Cid.
        PhotonPlayer[] players = Room(true, "Bob", "Cid");
        ResultsBase();
        Make<LevelTimerNet>("Timer").timerText = MakeText("TimerText");
        ManagerNetworkEndlessVs m = Make<ManagerNetworkEndlessVs>("Manager");
        m.gameObject.AddComponent<PhotonView>();
        m.txtStarToWin = StarsToWin();
        m.playerEndText = Objects(1, "EndText")[0];
        m.endCameSeeOtherPlayer = Objects(1, "SeeOther")[0];
        m.endEndlessUI = Objects(1, "EndGame")[0];
        m.plaEndEndlessUI = Rows(4, "Table");
        m.pScoreTextEnd = Texts(4, "S"); m.pNameTextEnd = Texts(4, "N"); m.pTimeTextEnd = Texts(4, "T");
        m.starObjP1 = Objects(3, "StarA"); m.starObjP2 = Objects(3, "StarB"); m.starObjP3 = Objects(3, "StarC"); m.starObjP4 = Objects(3, "StarD");
        m.score1Place = Place("First"); m.score2Place = Place("Second"); m.score3Place = Place("Third"); m.score4Place = Place("Fourth");
        Engine.Frame();

        // Bob and Cid are out with 7 and 4 apples; Ann, running 1:5:37, ties Bob.
        Ends(players[1], 500f, 7);
        // Cid brings 2 stars from earlier rounds.
        Ends(players[2], 400f, 4, 2);
        PhotonNetwork.player.SetScore(7);
        // One minute, 5 seconds and setne 37 are published as time 1 × 10000 + 5 × 100 + 37 =
        // 10537.
        LevelTimerNet.instance.minutes = 1; LevelTimerNet.instance.seconds = 5; LevelTimerNet.instance.setne = 37;
        m.PlayerEnd();
        m.photonView.RPC("SendDie", PhotonTargets.MasterClient);
        Assert.Equal(10537f, PhotonNetwork.player.CustomProperties["time"]);
        Assert.True(LevelTimerNet.instance.paused);
        // Ann and Bob tie on 7 apples and both take 2 stars; Cid, with 4, takes none.
        Assert.Equal(new[] { " x 7", " x 7", " x 4" }, m.pScoreTextEnd.Take(3).Select(t => t.text));
        Assert.Equal("1:5:37", m.pTimeTextEnd[0].text);
        Assert.Equal(new[] { true, true, false }, m.starObjP1.Select(g => g.activeSelf));
        Assert.Equal(new[] { true, true, false }, m.starObjP2.Select(g => g.activeSelf));
        Assert.Equal(new[] { false, false, false }, m.starObjP3.Select(g => g.activeSelf));

        Engine.Seconds(2.1f);
        Assert.True(m.endEndlessUI.activeSelf);
        // Everyone ends on 2 stars (Ann 0 + 2, Bob 0 + 2, Cid 2 + 0), so all three places read 2
        // and nobody reaches starToWin 5.
        Assert.Equal(new[] { "2", "2", "2" }, new[] { m.score1Place, m.score2Place, m.score3Place }.Select(p => p[2].GetComponent<Text>().text));
        Assert.False(SaveData.staUseGameData.multiPlayerEnd1Game);
        Assert.Equal(2, PhotonNetwork.player.CustomProperties["scoreStar"]);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void LevelCoopResultsWinWithTeamStarsOrLoseOnAFall()
    {
        SaveData.staUseGameData.gameStyleID = 1;
        SaveData.staUseGameData.modeID = 1;
        PhotonPlayer[] players = Room(true, "Bob");
        ResultsBase();
        Make<LevelTimerNet>("Timer").timerText = MakeText("TimerText");
        ScoreCount score = NetScore(false);
        ManagerNetworkNormalCoop m = Make<ManagerNetworkNormalCoop>("Manager");
        m.gameObject.AddComponent<PhotonView>();
        m.nrCurrentLevel = 2;
        m.recordMMssSS = 20000;
        m.levInfoAppNoAppGoTime = Texts(5, "Info");
        m.playerEndText = Objects(1, "EndText")[0];
        m.endCameSeeOtherPlayer = Objects(1, "SeeOther")[0];
        m.endUITeam = Objects(1, "Win")[0];
        m.endUILoseTeam = Objects(1, "Lose")[0];
        m.appleTeamScoreTxt = MakeText("TeamApples"); m.goldAppleTeamScoreTxt = MakeText("TeamGolds"); m.timeTeamScoreTxt = MakeText("TeamTime");
        m.stars = Objects(3, "Star");
        m.plaEndUI = Rows(5, "Table");
        m.pScoreTextEnd = Texts(5, "S"); m.pScoreGoldTextEnd = Texts(5, "G"); m.pNameTextEnd = Texts(5, "N"); m.pTimeTextEnd = Texts(5, "T");
        Engine.Frame();
        Assert.Equal("02:00:00", m.levInfoAppNoAppGoTime[2].text);

        // The team has both apples and no gold; Bob, the slower, sets the team time under the record.
        score.AddAppleAllTeam(true); score.AddAppleAllTeam(true);
        Ends(players[1], 15000f, 200);
        players[1].SetCustomProperties(new Hashtable { { "playerLose", false } });
        // Bob ends without losing, but with Ann not yet finished his PlayerEnd leaves the team
        // table row hidden.
        m.PlayerEnd();
        Assert.False(m.plaEndUI[1].activeSelf);
        // Ann finishes at 13050, faster than Bob.
        Ends(players[0], 13050f, 0);
        m.PlayerEnd();
        // Bob's end call reaching the master late ends nothing a second time.
        m.photonView.RPC("SendDie", PhotonTargets.MasterClient);
        // Rows start at index 1 with Ann first; Bob's 200 shows as x 2 apples.
        Assert.Equal(new[] { "Ann", "Bob" }, m.pNameTextEnd.Skip(1).Take(2).Select(t => t.text));
        Assert.Equal(" x 2", m.pScoreTextEnd[2].text);
        Assert.Equal("1:30:50", m.pTimeTextEnd[1].text);
        Engine.Seconds(2.1f);
        Assert.True(m.endUITeam.activeSelf);
        // The team time is the slower finisher's, Bob's 15000, which is under the 20000 record.
        Assert.Equal("1:50:0", m.timeTeamScoreTxt.text);
        // Two stars are shown and saved as the best for nrCurrentLevel 2.
        Assert.Equal(new[] { false, true, true }, m.stars.Select(g => g.activeSelf));
        Assert.Equal(2, SaveData.staUseGameData.lvlMultiNormalCoopBestStars[2]);

        // Next time Bob falls with no checkpoint: the team loses.
        players[1].SetCustomProperties(new Hashtable { { "playerLose", true } });
        // CheckAllPlayerEnd reads the properties again; with playerLose set, the lose panel opens
        // after 2 s.
        m.CheckAllPlayerEnd();
        Engine.Seconds(2.1f);
        Assert.True(m.endUILoseTeam.activeSelf);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void EndlessCoopResultsSumTheTeamAndKeepTheRecord()
    {
        SaveData.staUseGameData.gameStyleID = 0;
        SaveData.staUseGameData.modeID = 1;
        // The record of 5 is below the team's 7 apples here, so a new record is expected.
        SaveData.staUseGameData.multiCoopRecord = 5;
        // Guest again: players[0] is Zed, the master.
        PhotonPlayer[] players = Room(false, "Zed");
        ResultsBase();
        Make<LevelTimerNet>("Timer").timerText = MakeText("TimerText");
        ScoreCountEndless score = Make<ScoreCountEndless>("Score");
        score.gameObject.AddComponent<PhotonView>();
        score.gameObject.AddComponent<AudioSource>();
        score.scoreNet = true;
        // Star thresholds are 3, 6 and 9, and the last one is the total shown after the slash.
        score.scoreToStar = new[] { 3, 6, 9 };
        score.starsObj = Objects(3, "TeamStar");
        score.txtAppleScore = MakeText("TeamApples");
        score.imgScoreProgressBar = Make<Image>("Bar");
        score.playersScore = Texts(1, "Mine");
        ManagerNetworkEndlessCoop m = Make<ManagerNetworkEndlessCoop>("Manager");
        m.gameObject.AddComponent<PhotonView>();
        m.playerEndText = Objects(1, "EndText")[0];
        m.endCameSeeOtherPlayer = Objects(1, "SeeOther")[0];
        m.endEndlessUI = Objects(1, "End")[0];
        // The manager shares the score script's star objects, so it reads the stars already lit
        // during the run.
        m.starsAllUI = score.starsObj;
        m.starsSummary = Objects(3, "SumStar");
        m.scoreTextAll = MakeText("All");
        m.recordBar = Make<Image>("Record"); m.currentBar = Make<Image>("Current");
        m.newScoreGO = Objects(1, "NewRecord")[0];
        m.plaEndEndlessUI = Rows(3, "Table");
        m.pScoreTextEnd = Texts(3, "S"); m.pNameTextEnd = Texts(3, "N"); m.pTimeTextEnd = Texts(3, "T");
        Engine.Frame();

        // This client is the guest: its apples go to the team on every client; Zed's arrive by his RPC.
        score.AddAppleEndless(4);
        // Ann's 4 plus Zed's 3 make 7, past the second threshold of 6, so star 1 is lit; Ann's own
        // row shows only her 4.
        score.AddAppleEndlessAll(3);
        Assert.Equal("x 4", score.playersScore[0].text);
        Assert.Equal("7 / 9", score.txtAppleScore.text);
        Assert.True(score.starsObj[1].activeSelf);
        // Zed's score is set to his 3 so the master's count totals 7.
        players[0].SetScore(3);

        // The guest's end reaches only the master; the master's count then ends the run for all.
        m.PlayerEnd();
        // A guest's end publishes playerEnd but does not open the end screen on its own.
        Assert.Equal(true, PhotonNetwork.player.CustomProperties["playerEnd"]);
        Assert.False(m.endEndlessUI.activeSelf);
        // Zed finishes, and ScoreEndCheckAll sent to all runs the final count on this client.
        Ends(players[0], 900f, 3);
        m.photonView.RPC("ScoreEndCheckAll", PhotonTargets.All);
        Assert.Equal(new[] { true, true, false }, m.starsSummary.Select(g => g.activeSelf));
        // Rows start at index 1: Zed, then Ann with her 4 apples.
        Assert.Equal(new[] { "Zed", "Ann" }, m.pNameTextEnd.Skip(1).Select(t => t.text));
        Assert.Equal(" x 4", m.pScoreTextEnd[2].text);
        Engine.Seconds(3.2f);
        Assert.True(m.endEndlessUI.activeSelf);
        // After just over 3 s the team total of x7 beats the record, which becomes 7.
        Assert.Equal("x7", m.scoreTextAll.text);
        Assert.True(m.newScoreGO.activeSelf);
        Assert.Equal(7, SaveData.staUseGameData.multiCoopRecord);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void NetworkPauseKeepsTimeRunningAndLeaveReloadsForAll()
    {
        Room(true, "Bob");
        ResultsBase();
        Make<InputManagerNet>("InputManager");
        // The pause menu needs an EventSystem for its selection.
        Make<UnityEngine.EventSystems.EventSystem>("EventSystem");
        UIMenuCtrlNet menu = Make<UIMenuCtrlNet>("Menu");
        menu.networkMode = true;
        menu.GamePanel = Objects(1, "Pause")[0];
        menu.OptionsPanel = Objects(1, "Options")[0];
        menu.MobileUI = Objects(1, "Mobile")[0];
        menu.chatScript = Make<ChatMessageManager>("Chat");
        menu.chatScript.enabled = false;
        Engine.Frame();

        Press("Cancel");
        Assert.True(menu.GamePanel.activeSelf);
        // In network mode pausing leaves timeScale at 1, so the match keeps running; only this
        // client's input is disabled, and the chat switches to menu mode.
        Assert.Equal(1, Time.timeScale);
        Assert.False(InputManagerNet.instance.enabled);
        Assert.True(menu.chatScript.menuChat);
        // One frame separates the two presses; the second Cancel closes the panel and gives the
        // input back.
        Engine.Frame();
        Press("Cancel");
        Assert.False(menu.GamePanel.activeSelf);
        Assert.True(InputManagerNet.instance.enabled);
        Assert.False(GameObject.Find("Clouds").GetComponentInChildren<AudioSource>().mute);

        // Leaving goes through EmptyLoadScene, with the target name Menu held in
        // RestartLevelScene.sceneReloadIndex.
        menu.LoadScenePun("Menu");
        Engine.Frame();
        Assert.Equal("EmptyLoadScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Equal("Menu", RestartLevelScene.sceneReloadIndex);
        Assert.Empty(Engine.errors);
    }
}
