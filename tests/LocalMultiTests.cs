/*
 * Drives the local split-screen multiplayer scripts through whole rounds in the test engine and
 * checks what they leave in the UI, in positions and in the shared save data. The helpers build
 * each scene piece by piece. Go and Gos make GameObjects, and Players writes which of the four
 * slots are on into SaveData.staUseGameData. Player builds a disabled player of a given type and
 * fills its fields by reflection, and GivePlayers hands those players to a start script, sorted by
 * type. Each test sets save data first, then builds objects, then runs frames, seconds and inputs,
 * and ends by asserting that the engine logged no errors. The instance fields carry one normal
 * level from NormalLevel and CoopLevel into the test that asked for it.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LocalMultiTests : EngineTest
{
    /// <summary>
    /// Creates a named GameObject and sets its active flag, which is on by default here.
    /// </summary>
    static GameObject Go(string name, bool active = true) { GameObject g = new GameObject(name); g.SetActive(active); return g; }
    /// <summary>
    /// Names the objects G0, G1 and so on; unlike Go, they default to inactive, so callers pass
    /// true when the objects must start shown.
    /// </summary>
    static GameObject[] Gos(int n, bool active = false) { return Enumerable.Range(0, n).Select(i => Go("G" + i, active)).ToArray(); }

    static void Players(params int[] on)
    {
        // Slot i is on when its 1-based number i + 1 is listed. For example, Players(1, 2, 3)
        // turns on slots 0 to 2 and leaves slot 3 off. Every one of the four slots is overwritten,
        // so slots on from earlier setup are cleared.
        for (int i = 0; i < 4; i++) SaveData.staUseGameData.playerData[i].isPlayerOn = on.Contains(i + 1);
        // The count is the list length, so a repeated number would be counted twice while turning
        // on only one slot.
        SaveData.staUseGameData.countPlayer = on.Length;
    }

    /// <summary>
    /// Looks up a public field by name; if the type has no such field, the null-conditional skips
    /// the set without error. This lets one field list serve all three player kinds even where a
    /// kind lacks a field.
    /// </summary>
    static void Set(object o, string field, object value) { o.GetType().GetField(field)?.SetValue(o, value); }

    /// <summary>A local player of slot nr (PlayerManagerMulti1, ...Astro or ...Winter), off until the start enables it.</summary>
    static MonoBehaviour Player(Type kind, int nr, Vector3 pos)
    {
        GameObject g = Go("Player" + nr);
        // The tag is per slot, such as Player1 to Player4.
        g.tag = "Player" + nr;
        g.transform.position = pos;
        // Gives the player the physics body, collider, sound and animator it is read through
        // later. For example, the waves and the jump and run checks read the Rigidbody2D.
        g.AddComponent<Animator>(); g.AddComponent<Rigidbody2D>(); g.AddComponent<AudioSource>(); g.AddComponent<BoxCollider2D>();
        MonoBehaviour p = (MonoBehaviour)g.AddComponent(kind);
        // Only the component is disabled; the GameObject stays active unless the caller turns it
        // off, as NormalLevel does.
        p.enabled = false;
        // grounder is the player's own transform. speedX 5 is what the run checks rely on: half a
        // second of held input at 5 gives about 2.5 units. jumTwoSpeedY 8 matches the upward
        // velocity later asserted after a jump.
        foreach (var (field, value) in new (string, object)[] { ("playerNr", nr), ("speedX", 5f), ("jumTwoSpeedY", 8f), ("grounder", g.transform),
            ("boom", Go("Boom")), ("playerNickCanvas", Go("Nick")), ("timerText", MakeText()), ("timerTextWynik", MakeText()) }) Set(p, field, value);
        return p;
    }

    /// <summary>Gives the players to a start (StartMultiNormal or StartEndlessMulti) in the array of their kind.</summary>
    static void GivePlayers(MonoBehaviour start, MonoBehaviour[] players)
    {
        // OfType keeps only players of that exact kind or a subtype, so the two arrays of the
        // other kinds come out empty rather than null.
        Set(start, "playerScript", players.OfType<PlayerManagerMulti1>().ToArray());
        Set(start, "playerScriptWinter", players.OfType<PlayerManagerMultiWinter>().ToArray());
        Set(start, "playerScriptAstro", players.OfType<PlayerManagerMultiAstro>().ToArray());
    }

    /// <summary>A scrolled track tile: two animated children.</summary>
    static GameObject Tile(string name, float x, GameObject parent = null)
    {
        GameObject t = Go(name);
        // A null parent leaves the tile at the scene root. Because the position is set after
        // parenting, it is a world position.
        t.transform.SetParent(parent?.transform);
        t.transform.position = new Vector3(x, 0, 0);
        Make<Animator>("A", t); Make<Animator>("B", t);
        return t;
    }

    /// <summary>
    /// Text objects named T0, T1 and so on, in the order the callers assign them to score fields.
    /// </summary>
    static Text[] Texts(int n) { return Enumerable.Range(0, n).Select(i => MakeText("T" + i)).ToArray(); }

    static void World()
    {
        // The MainCamera tag is what lets Camera.main find this camera in NormalLevel and in the
        // camera-follow checks.
        Make<Camera>("Main Camera").tag = "MainCamera";
        // The tests read the mute flag of this AudioSource under Clouds to see the pause menu and
        // the end of the round take effect.
        Make<AudioSource>("Sound", Go("Clouds"));
        // Registers an object under the Prefab/Boom path so a load by that path finds one.
        Resources.Register("Prefab/Boom", Go("Boom"));
    }

    [Fact]
    public void EndlessRoundRanksByApplesAndCoopKeepsRecord()
    {
        // There are four cases: two versus rounds with three players and two coop rounds with two
        // players, across three player kinds.
        foreach (var (coop, kind) in new[] { (false, typeof(PlayerManagerMulti1)), (false, typeof(PlayerManagerMultiAstro)),
            (true, typeof(PlayerManagerMultiWinter)), (true, typeof(PlayerManagerMulti1)) })
        {
            // The engine and the static save data are reset in every case, so objects and scores
            // from the previous case cannot leak in.
            Engine.Reset();
            SaveData.staUseGameData = new GameDataClass(6);
            if (coop) Players(1, 2); else Players(1, 2, 3);
            SaveData.staUseGameData.starToWin = 5;
            // Player 2 starts with 3 star points, which the versus checks at the end compare
            // against.
            SaveData.staUseGameData.playerData[1].multPoinsStar = 3;
            // The record of 4 is below the coop total of 2 + 5 = 7 apples, so a coop round is
            // expected to replace it and show newScoreGO.
            SaveData.staUseGameData.multiCoopRecord = 4;
            World();
            GameObject scripts = Go("Scripts");
            scripts.AddComponent<AudioSource>();
            ScoreCountMultiEndless score = scripts.AddComponent<ScoreCountMultiEndless>();
            Text[] t = Texts(5);
            score.P1txtAppleScore = t[0]; score.P2txtAppleScore = t[1]; score.P3txtAppleScore = t[2]; score.P4txtAppleScore = t[3];
            score.CoopEndless = coop;
            score.AlltxtAppleScore = t[4];
            score.AllimgScoreProgressBar = scripts.AddComponent<Image>();
            score.scoreToStar = new[] { 3, 6, 9 };
            score.starsObj = Gos(3);
            // The end screen starts hidden; showing it is one of the end-of-round checks.
            GameObject endUI = Go("End", false);
            EndMultiEndlessRunUI endRun = endUI.AddComponent<EndMultiEndlessRunUI>();
            endRun.scriptScore = score; endRun.scoreText = MakeText(); endRun.playerWinTxt = MakeText();
            // Only one of the two managers exists per case. The other stays null and is still
            // written into each player by Set.
            ManagerMultiEndlessRun run = null;
            ManagerMultiEndlessCoop coopManager = null;
            if (coop)
            {
                coopManager = scripts.AddComponent<ManagerMultiEndlessCoop>();
                coopManager.scriptScore = score; coopManager.endEndlessUI = endUI; coopManager.starsSummary = Gos(3);
                coopManager.scoreTextAll = MakeText(); coopManager.newScoreGO = Go("New", false);
            }
            else
            {
                run = scripts.AddComponent<ManagerMultiEndlessRun>();
                run.scriptScore = score; run.endEndlessUI = endUI;
                run.starObjP1 = Gos(3); run.starObjP2 = Gos(3); run.starObjP3 = Gos(3); run.starObjP4 = Gos(3);
            }

            // Here start.endMultiCoop carries the same flag as score.CoopEndless.
            StartEndlessMulti start = Make<StartEndlessMulti>("Start");
            start.endMultiCoop = coop;
            start.levelInfUI = Go("Info"); start.timerStartGame = MakeText(); start.redFlare = Go("Flare", false);
            // Only the stat UI and the player scenes start active; the star and on/off panels
            // start hidden, so the checks after the first frame show which ones the start turned
            // on.
            start.playerStarEndUI = Gos(4); start.playerOnOffPanel = Gos(4); start.playerStatUi = Gos(4, true);
            start.playerScens = Gos(4, true);
            MonoBehaviour[] ps = new MonoBehaviour[4];
            // The four waves are filled in by the loop below, one per screen.
            start.toxicWaveScript = new ToxicWave[4];
            // Per split screen: its camera, player and wave; screens 1 and 2 also spawn clouds and birds at
            // their camera and scroll track tiles after their player.
            GameObject prefabs = Go("Prefabs", false), cloud = Go("Cloud"), bird = Go("Bird"), tile = Tile("Tile", 0, prefabs);
            // Parenting the cloud and bird templates under the inactive Prefabs keeps them
            // inactive in the hierarchy. Their MoveClouds component is how the clones are found
            // afterwards.
            foreach (GameObject g in new[] { cloud, bird }) { g.transform.SetParent(prefabs.transform); g.AddComponent<MoveClouds>(); }
            // The field is static, so each case replaces it before any scroller runs.
            RandomSceneScroll.sceneRandEndlArray = new int[1000];
            for (int i = 0; i < 4; i++)
            {
                GameObject camera = Make<Camera>("Cam", start.playerScens[i]).gameObject;
                // Screens and players are stacked 10 units apart in y, so screen i and player i
                // share the row y = 10 * i. That row is what the cloud and bird heights are later
                // grouped by.
                start.playerScens[i].transform.position = new Vector3(0, 10 * i, 0);
                MonoBehaviour p = ps[i] = Player(kind, i + 1, new Vector3(0, 10 * i, 0));
                Set(p, "scriptManagerRun", run); Set(p, "scriptManagerCoop", coopManager);
                // Only screens 1 and 2 get spawners and scrollers, which is why clone heights are
                // expected at 0 and 10 only.
                if (i < 2)
                {
                    CloudsSpawnerMulti clouds = Make<CloudsSpawnerMulti>();
                    clouds.prefabCloud = new[] { cloud }; clouds.playerCam = camera; clouds.delay = 1;
                    BirdSpawnerMulti birds = Make<BirdSpawnerMulti>();
                    birds.prefabCloud = new[] { bird }; birds.playerCam = camera; birds.delay = 1;
                    ScrollingObjectMulti tiles = Make<ScrollingObjectMulti>();
                    // Each scroller owns three tiles, named L plus screen plus index, at x 0, 2
                    // and 4. This spacing matches backgroundSize 2, so the tile added after the
                    // last one is expected at 4 + 2 = 6.
                    for (int k = 0; k < 3; k++) Tile("L" + i + k, 2 * k, tiles.gameObject);
                    tiles.backgroundSize = 2; tiles.player = p.transform; tiles.prefBackgrundAll = new[] { tile };
                }
                ToxicWave w = start.toxicWaveScript[i] = Make<ToxicWave>("Wave");
                // Each wave starts disabled and is tagged WAVE. It has its own hidden end menu.
                w.enabled = false; w.tag = "WAVE"; w.speedWave = 10; w.endMenu = Go("Menu", false);
                w.rbPlayer = p.GetComponent<Rigidbody2D>(); w.gameObject.AddComponent<BoxCollider2D>();
                // The wave sits 4 units behind the start of its player's row.
                w.transform.position = new Vector3(-4, 10 * i, 0);
            }
            GivePlayers(start, ps);
            Engine.Frame();
            if (!coop)
            {
                // With three versus players, the camera of the second screen is expected to fill
                // the whole rect. Slot 4 is off, so its star panel stays hidden, its on/off panel
                // shows and its wave is deactivated.
                Assert.Equal(new Rect(0, 0, 1, 1), start.playerScens[1].GetComponentInChildren<Camera>().rect);
                Assert.True(start.playerStarEndUI[2].activeSelf && !start.playerStarEndUI[3].activeSelf);
                Assert.True(start.playerOnOffPanel[3].activeSelf && !start.toxicWaveScript[3].gameObject.activeSelf);
            }
            else Assert.Equal(new Rect(0, 0, 1, 0.5f), start.playerScens[1].GetComponentInChildren<Camera>().rect);

            // These two calls add up to 7 apples, the total the coop summary shows as x7 and saves
            // as the new record.
            score.AddAppleEndless(2, 1);
            score.AddAppleEndless(5, 2);
            Press(KeyCode.Space);
            // The axis stays held for the rest of the case, which is what carries player 1 past
            // its first tile.
            Input.SetAxis("Horizontal0", 1);
            // At 3.4 seconds the countdown reads GO and the level has not ended yet. One more
            // second later, the end flag is set and player 1 is inactive.
            Engine.Seconds(3.4f);
            Assert.Equal("GO", start.timerStartGame.text);
            Assert.False(SaveData.staUseGameData.multiPlayerEndLevel);
            Engine.Seconds(1f);
            Assert.True(SaveData.staUseGameData.multiPlayerEndLevel);
            Assert.False(ps[0].gameObject.activeSelf);
            // Player 1 ran past one tile: its first tile went and one came after its last; player 2's stayed.
            Assert.True(GameObject.Find("L00") == null && GameObject.Find("L10") != null);
            Assert.Equal(6f, GameObject.Find("Tile(Clone)").transform.position.x);
            // For each kind of clone, the distinct y values must be exactly 0 and 10, one per
            // spawning screen.
            foreach (string name in new[] { "Cloud(Clone)", "Bird(Clone)" })
                Assert.Equal(new[] { 0f, 10f }, UnityEngine.Object.FindObjectsOfType<MoveClouds>().Where(m => m.name == name).Select(m => m.transform.position.y).Distinct().OrderBy(y => y));
            Assert.True(GameObject.Find("Clouds").GetComponentInChildren<AudioSource>().mute);
            Assert.True(endUI.activeSelf);
            if (coop)
            {
                // The coop summary shows the apple total, lights only the first of its three
                // stars, raises the record from 4 to 7 and shows the new-score marker.
                Assert.Equal("x7", coopManager.scoreTextAll.text);
                Assert.Equal(new[] { true, false, false }, coopManager.starsSummary.Select(s => s.activeSelf));
                Assert.Equal(7, SaveData.staUseGameData.multiCoopRecord);
                Assert.True(coopManager.newScoreGO.activeSelf);
            }
            else
            {
                // Versus star points for slots 1 to 3 end at 1, 5 and 0. Player 2 started from 3,
                // and slot 3 earned nothing.
                Assert.Equal(new[] { 1, 5, 0 }, SaveData.staUseGameData.playerData.Take(3).Select(p => p.multPoinsStar));
                Assert.True(run.starObjP2[1].activeSelf && run.starObjP1[0].activeSelf && !run.starObjP1[1].activeSelf);
                Assert.True(SaveData.staUseGameData.multiPlayerEnd1Game);
                Assert.Equal("P2 WIN", endRun.playerWinTxt.text);
                Assert.Equal("5", endRun.scoreText.text);
            }
            // Errors are checked in every case, so a failure points at one player kind and mode.
            Assert.Empty(Engine.errors);
        }
    }

    /// <summary>
    /// State of the current normal level, set by NormalLevel and CoopLevel. xUnit makes a new
    /// instance of the class for each test, so these fields never carry over between tests.
    /// </summary>
    StartMultiNormal start;
    MonoBehaviour[] players = new MonoBehaviour[4];
    ScoreCountMultiNormal score;
    CameraResizeFollow cam;
    GameObject scripts;

    /// <summary>A local normal level: score, timer, camera, players 1-4 (off until the start) and the start.</summary>
    void NormalLevel(bool vs, Type kind)
    {
        World();
        // Camera.main resolves only because World tagged the camera.
        cam = Camera.main.gameObject.AddComponent<CameraResizeFollow>();
        scripts = Go("Scripts");
        scripts.AddComponent<AudioSource>();
        score = scripts.AddComponent<ScoreCountMultiNormal>();
        // Versus and coop are set as opposites here: a versus level is never scored as coop.
        score.MultiCoop = !vs;
        score.MaxLvlScoreApple = 10; score.MaxLvlScoreGoldApple = 1;
        Text[] t = Texts(10);
        score.P1txtAppleScore = t[0]; score.P2txtAppleScore = t[1]; score.P3txtAppleScore = t[2]; score.P4txtAppleScore = t[3];
        score.P1txtGoldAppleScore = t[4]; score.P2txtGoldAppleScore = t[5]; score.P3txtGoldAppleScore = t[6]; score.P4txtGoldAppleScore = t[7];
        score.TeamtxtAppleScore = t[8]; score.TeamtxtGoldAppleScore = t[9];
        LevelTimer timer = scripts.AddComponent<LevelTimer>();
        timer.timerText = MakeText();
        // The level timer starts paused; after the countdown the test asserts it is running.
        timer.paused = true;
        start = Make<StartMultiNormal>("Start");
        start.multiVs = vs;
        start.timerLevel = timer;
        start.levelInfUI = Go("Info"); start.timerStartGame = MakeText(); start.redFlare = Go("Flare", false);
        start.playerEndUi = Gos(4); start.playerStatUi = Gos(4); start.playerUpName = Gos(4); start.playerStarEndUI = Gos(4);
        for (int i = 0; i < 4; i++)
        {
            // Players spawn at x 0, 10, 20 and 30. Their GameObjects are switched off here, so the
            // start decides which slots come back.
            players[i] = Player(kind, i + 1, new Vector3(10 * i, 0, 0));
            players[i].gameObject.SetActive(false);
            Set(players[i], "normalMulti", true);
            // Each end panel gets a distinct anchored position, and each stat panel gets an
            // anchorMin x equal to its slot index. The versus test later expects slot 2 to keep
            // anchorMin (2, 0).
            start.playerEndUi[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(100 * i, 50);
            start.playerStatUi[i].GetComponent<RectTransform>().anchorMin = new Vector2(i, 0);
        }
        GivePlayers(start, players);
        start.playerObj = players.Select(p => p.gameObject).ToArray();
        // The camera follows the same array that the start holds.
        cam.cel = start.playerObj;
    }

    GameObject Sign(Vector3 pos, string tag)
    {
        GameObject g = Go(tag);
        g.tag = tag;
        g.transform.position = pos;
        // A trigger collider with the given tag, placed on a player. In these tests SIGNLVL marks
        // a finish and GROUND a death, as the asserted die flags and end screens show.
        g.AddComponent<BoxCollider2D>().isTrigger = true;
        return g;
    }

    [Fact]
    public void LocalVersusScoresRanksAndEndsSeries()
    {
        Players(1, 2, 3);
        // Player 1 is on input 3, so Horizontal3 is the axis that moves it below.
        SaveData.staUseGameData.playerData[0].inputChoose = 3;
        // Hats 0, 1 and 2 make each player's podium sprite tell which player took which place.
        for (int i = 0; i < 3; i++) SaveData.staUseGameData.playerData[i].hatID = i;
        SaveData.staUseGameData.startPosCount = 2;
        // starToWin 2 fills the {0} of the translated win text as "To win: 2".
        SaveData.staUseGameData.starToWin = 2;
        NormalLevel(true, typeof(PlayerManagerMulti1));
        ManagerMultiNormalVS vs = scripts.AddComponent<ManagerMultiNormalVS>();
        TranslationManager.languageDictionary["win"] = "To win: {0}";
        Translate tr = Make<Translate>("Win");
        tr.gameObject.AddComponent<Text>();
        tr.localizationKey = "win";
        // One number slot for the single {0} placeholder in the template.
        tr.numbers = new float[1];
        vs.txtStarToWin = tr.GetComponent<Text>();
        vs.endStatUI = Go("Stat", false);
        vs.endPointUI = Go("Board", false);
        GameObject ctrl = Go("GAMECTRL");
        CutomizationMultiHolder wardrobe = ctrl.AddComponent<CutomizationMultiHolder>();
        // Shirts and both sleeves share one sprite array.
        wardrobe.hats = Sprites(3); wardrobe.shirts = wardrobe.rightSleves = wardrobe.leftSleves = Sprites(3); wardrobe.suits = Sprites(10);
        GameObject[][] places = new GameObject[4][];
        for (int i = 0; i < 4; i++)
        {
            // Each podium place has six active children: a squirrel, a name text, a second text,
            // two markers switched off here, and an image whose fill is checked.
            places[i] = Gos(6, true);
            foreach (GameObject g in places[i]) g.transform.SetParent(vs.endPointUI.transform);
            Squirrel(places[i][0]).gameObject.AddComponent<CustomizationControllMultiPlayer>();
            places[i][1].AddComponent<Text>(); places[i][2].AddComponent<Text>(); places[i][5].AddComponent<Image>();
            places[i][3].SetActive(false); places[i][4].SetActive(false);
        }
        vs.score1Place = places[0]; vs.score2Place = places[1]; vs.score3Place = places[2]; vs.score4Place = places[3];
        vs.starObjP1 = Gos(3); vs.starObjP2 = Gos(3); vs.starObjP3 = Gos(3); vs.starObjP4 = Gos(3);
        vs.p1endEndlessUI = Go("E1", false); vs.p2endEndlessUI = Go("E2", false); vs.p3endEndlessUI = Go("E3", false); vs.p4endEndlessUI = Go("E4", false);
        vs.p1scoreText = MakeText(); vs.p2scoreText = MakeText(); vs.p3scoreText = MakeText(); vs.p4scoreText = MakeText();
        vs.pScoreGoldText = Texts(4);
        // The cast in the foreach holds because every player in this test was built as
        // PlayerManagerMulti1.
        foreach (PlayerManagerMulti1 p in players) p.scriptManagerNormalVS = vs;
        GameObject menu = Go("Pause", false);
        UIMenuCtrlMulti pause = Make<UIMenuCtrlMulti>("PauseCtrl");
        pause.GamePanel = menu; pause.OptionsPanel = Go("Options", false);
        Make<UnityEngine.EventSystems.EventSystem>();

        Engine.Frame();
        Assert.Equal("To win: 2", vs.txtStarToWin.text);
        // Points 2, 0, 1: every player gets its own spawn point.
        Assert.Equal(new[] { 20f, 0f, 10f }, players.Take(3).Select(p => p.transform.position.x));
        Assert.False(players[3].gameObject.activeSelf);
        Assert.Equal(new Vector2(2, 0), start.playerStatUi[2].GetComponent<RectTransform>().anchorMin);
        Assert.True(start.playerStarEndUI[2].activeSelf && !start.playerStarEndUI[3].activeSelf);
        Press(KeyCode.Space);
        Engine.Seconds(3f);
        // After the countdown, player 1 is enabled and the level timer runs.
        Assert.True(players[0].enabled && !start.timerLevel.paused);

        Input.SetAxis("Horizontal3", 1);
        Engine.Seconds(0.5f);
        Input.SetAxis("Horizontal3", 0);
        // Half a second at speedX 5 moves player 1 from 20 to about 22.5, while player 2 on
        // another input stays at 0.
        Assert.InRange(players[0].transform.position.x, 22f, 23f);
        Assert.Equal(0f, players[1].transform.position.x);
        Engine.Frame();
        Assert.InRange(Camera.main.transform.position.x, 11f, 12f);
        // Below y 0 the camera still follows; a second passes, so the finish times are whole seconds.
        float y = Camera.main.transform.position.y;
        // All four players move 10 down, including the inactive slot 4, and the camera's y is
        // expected to follow by the same 10.
        foreach (MonoBehaviour p in players) p.transform.position += new Vector3(0, -10, 0);
        Engine.Seconds(1f);
        Assert.Equal(y - 10, Camera.main.transform.position.y, 0.1f);
        // Pausing and resuming twice checks that Cancel toggles back and forth. The first press
        // stops time and shows the menu with Clouds muted, and the second press restores timeScale
        // 1.
        for (int i = 0; i < 2; i++)
        {
            Press("Cancel");
            Assert.Equal(0f, Time.timeScale);
            Assert.True(menu.activeSelf && GameObject.Find("Clouds").GetComponentInChildren<AudioSource>().mute);
            Engine.Frame();
            Press("Cancel");
            Assert.Equal(1f, Time.timeScale);
            Engine.Frame();
        }

        // Normal apples go to players 1 and 2 and a gold apple to player 3; these decide the apple
        // tie and the gold point.
        score.AddAppleMulti(false, 1); score.AddAppleMulti(false, 2); score.AddAppleMulti(true, 3);
        // Player 1 finishes first, and the camera is then expected at x 5. After player 2's death
        // it is expected at 10, and player 3 finishes last.
        Sign(players[0].transform.position, "SIGNLVL");
        Engine.Frame();
        Assert.Equal(5f, Camera.main.transform.position.x);
        Sign(players[1].transform.position, "GROUND");
        Engine.Seconds(0.5f);
        Assert.Equal(10f, Camera.main.transform.position.x);
        Sign(players[2].transform.position, "SIGNLVL");
        Engine.Seconds(3f);
        // Apples: players 1 and 2 tie; gold: player 3; time: player 1 (player 2 died).
        Assert.Equal(new[] { 2, 1, 1 }, SaveData.staUseGameData.playerData.Take(3).Select(p => p.multPoinsStar));
        // Finish times are whole seconds, 1 for player 1 and 2 for player 3. Player 2 died and
        // holds 999999.
        Assert.Equal(new[] { 1, 999999, 2 }, vs.playerEndTime.Take(3));
        Assert.True(vs.endPointUI.activeSelf && SaveData.staUseGameData.multiPlayerEnd1Game);
        // The podium order is player 1, then player 3, then player 2, and the hat sprites 0, 2 and
        // 1 confirm each place.
        Assert.Equal(new[] { "Player 1", "Player 3", "Player 2" }, places.Take(3).Select(p => p[1].GetComponent<Text>().text));
        Assert.Equal(new[] { wardrobe.hats[0], wardrobe.hats[2], wardrobe.hats[1] }, places.Take(3).Select(p => p[0].GetComponent<Customizable_Character>().hatRenderers[0].sprite));
        Assert.True(places[0][3].activeSelf && !places[1][3].activeSelf);
        // Second place is player 3, with 1 of the 2 stars to win, and its bar reads 0.5.
        Assert.Equal(0.5f, places[1][5].GetComponent<Image>().fillAmount);
        Assert.Empty(Engine.errors);

        // With the default style and selection, replay targets index 1 and clears the end-of-game
        // flag.
        new GameObject().AddComponent<MultiReplayControll>().ButtonChooseReplay();
        Assert.Equal(1, RestartLevelScene.sceneReloadIndex);
        Assert.False(SaveData.staUseGameData.multiPlayerEnd1Game);
        // With style 1, selection 1 and setlist {7, 9}, replay is expected to target 9 instead.
        SaveData.staUseGameData.gameStyleID = 1;
        SaveData.staUseGameData.lvlSelectionID = 1;
        SaveData.staUseGameData.selectionSetlist = new[] { 7, 9 };
        new GameObject().AddComponent<MultiReplayControll>().ButtonChooseReplay();
        Assert.Equal(9, RestartLevelScene.sceneReloadIndex);
        Engine.Frame();
        // After one frame the loader scene is active.
        Assert.Equal("EmptyLoadScene", SceneManager.GetActiveScene().name);
    }

    static Sprite[] Sprites(int n) { return Enumerable.Range(0, n).Select(i => new Sprite()).ToArray(); }

    /// <summary>A squirrel's renderers on g.</summary>
    static Customizable_Character Squirrel(GameObject g)
    {
        Customizable_Character c = g.AddComponent<Customizable_Character>();
        // Two hat renderers and five suit renderers, all children of g. Each hat check reads the
        // first hat renderer.
        c.hatRenderers = new[] { Make<SpriteRenderer>("Hat", g), Make<SpriteRenderer>("Hat", g) };
        c.shirtRenderer = Make<SpriteRenderer>("Shirt", g); c.rightSleve = Make<SpriteRenderer>("R", g); c.leftSleve = Make<SpriteRenderer>("L", g);
        c.suitRenderers = Enumerable.Range(0, 5).Select(i => Make<SpriteRenderer>("Suit", g)).ToArray();
        return c;
    }

    ManagerMultiNormalCoop CoopLevel(Type kind, params int[] on)
    {
        // Slots 1 and 2 are on unless the caller names others.
        Players(on.Length > 0 ? on : new[] { 1, 2 });
        SaveData.staUseGameData.modeID = 1;
        SaveData.staUseGameData.singlePlayerMode = false;
        NormalLevel(false, kind);
        ManagerMultiNormalCoop coop = scripts.AddComponent<ManagerMultiNormalCoop>();
        // nrCurrentLevel 3 is the index of lvlMultiNormalCoopBestStars that the win updates.
        coop.playerfoxInMenu = Gos(4); coop.nrCurrentLevel = 3; coop.recordMMssSS = 999999;
        coop.endUITeam = Go("Win", false); coop.endUILoseTeam = Go("Lose", false); coop.endPointPlayerUI = Go("Points", false);
        coop.levInfoAppNoAppGoTime = Texts(5); coop.stars = Gos(3); coop.playerSingleEndScoreUI = Gos(4);
        coop.appleTeamScoreTxt = MakeText(); coop.goldAppleTeamScoreTxt = MakeText(); coop.timeTeamScoreTxt = MakeText(); coop.teamScoreTxt = MakeText();
        coop.pScoreAppleText = Texts(4); coop.pScoreGoldAppleText = Texts(4); coop.pScoreAppleGame = Texts(4); coop.LoseWinTxt = Texts(4);
        foreach (MonoBehaviour p in players) Set(p, "scriptManagerNormalCoop", coop);
        // A frame, Space and three seconds run the start through its countdown, so the returned
        // level has live players.
        Engine.Frame();
        Press(KeyCode.Space);
        Engine.Seconds(3f);
        return coop;
    }

    static CheckPointMulti Check(float x)
    {
        CheckPointMulti check = Make<CheckPointMulti>("CHECKPOINT");
        check.transform.position = new Vector3(x, 0, 0);
        // A trigger named CHECKPOINT with a hidden sign. Its playerObj must be set by the caller
        // once the start has built its player array.
        check.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
        check.sign = Go("Sign", false);
        return check;
    }

    [Fact]
    public void LocalCoopLosesApplesRevivesAndWinsOrLoses()
    {
        // The best so far for level 3 is 1 star, so a 2-star win is expected to raise it to 2.
        SaveData.staUseGameData.lvlMultiNormalCoopBestStars[3] = 1;
        // The instance is static, so it is cleared to keep a checkpoint from an earlier run from
        // being used.
        CheckPointMulti.instance = null;
        ManagerMultiNormalCoop coop = CoopLevel(typeof(PlayerManagerMulti1));
        CheckPointMulti check = Check(50);
        check.playerObj = start.playerObj;
        for (int i = 0; i < 45; i++) score.AddAppleMulti(false, 1);
        Sign(players[0].transform.position, "GROUND");
        Engine.Seconds(0.5f);
        // 45 apples lose a twentieth: 2.
        Assert.Equal(43, score.PLevelScoreApple[0]);
        Assert.Equal(43, score.TeamAppleScore);
        // The dead player is expected at z 1000 while it waits, and its death does not end the
        // team run.
        Assert.Equal(1000f, players[0].transform.position.z);
        Assert.False(coop.endUILoseTeam.activeSelf);
        // Player 2 reaching the checkpoint brings player 1 back there, alive.
        players[1].transform.position = check.transform.position;
        Engine.Frame();
        Assert.Equal(check.transform.position, players[0].transform.position);
        Assert.False(SaveData.staUseGameData.playerData[0].isPlayerDie);
        // A checkpoint reached later but further back does not become the one players come back to.
        Check(30).playerObj = start.playerObj;
        Engine.Frame();
        players[1].transform.position = new Vector3(30, 0, 0);
        Engine.Frame();
        // Player 2 dies near the second checkpoint at 30 and returns to the one at 50 instead.
        Sign(players[1].transform.position, "GROUND");
        Engine.Frame();
        Assert.Equal(check.transform.position, players[1].transform.position);
        Sign(players[1].transform.position, "SIGNLVL");
        Engine.Seconds(2f);
        Assert.True(coop.endUITeam.activeSelf && !coop.endUILoseTeam.activeSelf);
        // The win lights stars two and three and shows the team apple count as "x 43".
        Assert.Equal(new[] { false, true, true }, coop.stars.Select(s => s.activeSelf));
        Assert.Equal("x 43", coop.appleTeamScoreTxt.text);
        Assert.Equal(2, SaveData.staUseGameData.lvlMultiNormalCoopBestStars[3]);
        Assert.Empty(Engine.errors);

        Engine.Reset();
        CheckPointMulti.instance = null;
        // Only slots 2 and 4 are on. The slot-4 player finishes, then the slot-2 player dies, and
        // that is expected to end in the team-lose screen.
        coop = CoopLevel(typeof(PlayerManagerMulti1), 2, 4);
        Sign(players[3].transform.position, "SIGNLVL");
        Engine.Frame();
        Sign(players[1].transform.position, "GROUND");
        Engine.Frame();
        Assert.True(coop.endUILoseTeam.activeSelf && !coop.endUITeam.activeSelf);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void AstroAndWinterPlayersRunOnTheirOwnAxesJumpDieAndFinish()
    {
        foreach (Type kind in new[] { typeof(PlayerManagerMultiAstro), typeof(PlayerManagerMultiWinter) })
        {
            Engine.Reset();
            // Save data is static, so each kind starts from a fresh copy.
            SaveData.staUseGameData = new GameDataClass(6);
            CheckPointMulti.instance = null;
            CheckPointMulti check = Check(50);
            ManagerMultiNormalCoop coop = CoopLevel(kind);
            check.playerObj = start.playerObj;
            // The start x of each player, for measuring how far the run moved them.
            float[] x = players.Select(p => p.transform.position.x).ToArray();
            // Horizontal1 drives only player 2, and Jump0 only player 1.
            Input.SetAxis("Horizontal1", 1);
            Engine.Seconds(0.5f);
            float run = 0.5f;
            Input.SetAxis("Horizontal1", 0);
            Press("Jump0");
            Assert.Equal(x[0], players[0].transform.position.x);
            Assert.InRange(players[1].transform.position.x - x[1], 2.4f, 2.6f);
            // Player 1's upward velocity equals the jumTwoSpeedY of 8 set in Player, while player
            // 2's stays 0.
            Assert.Equal(new[] { 8f, 0f }, players.Take(2).Select(p => p.GetComponent<Rigidbody2D>().velocity.y));
            if (kind == typeof(PlayerManagerMultiWinter))
            {
                // On the ground she runs past speedX, then still turns against her run.
                BoxCollider2D floor = Make<BoxCollider2D>("Floor");
                // A 1000-wide floor on layer 8 just under player 2. The ground mask 1 << 8 = 256
                // selects that layer.
                floor.size = new Vector2(1000, 1); floor.gameObject.layer = 8;
                floor.transform.position = players[1].transform.position - new Vector3(0, 0.4f, 0);
                Set(players[1], "ground", (LayerMask)(1 << 8)); Set(players[1], "acceleration", 30f);
                Input.SetAxis("Horizontal1", 1);
                Engine.Seconds(0.5f);
                // After 0.5 seconds right and 0.2 seconds left, the x velocity must be below 4.
                // The run time then totals 0.5 + 0.7 = 1.2 seconds.
                Input.SetAxis("Horizontal1", -1);
                Engine.Seconds(0.2f);
                run += 0.7f;
                Input.SetAxis("Horizontal1", 0);
                Assert.True(players[1].GetComponent<Rigidbody2D>().velocity.x < 4f);
            }

            Sign(players[1].transform.position, "GROUND");
            Engine.Frame();
            // The death shows the player's fox in the menu and sets its die flag.
            Assert.True(coop.playerfoxInMenu[1].activeSelf && SaveData.staUseGameData.playerData[1].isPlayerDie);
            // Player 1 reaches the checkpoint: player 2 comes back there, and both finish at the sign.
            players[0].transform.position = check.transform.position;
            Engine.Frame();
            Assert.True(players[1].gameObject.activeSelf && !SaveData.staUseGameData.playerData[1].isPlayerDie);
            Assert.Equal(50f, players[1].transform.position.x);
            Sign(check.transform.position, "SIGNLVL");
            Engine.Seconds(2f);
            // Both players' objects are destroyed after the finish, and Unity's equality compares
            // them to null.
            Assert.True(players[0] == null && players[1] == null && coop.endUITeam.activeSelf && !coop.endUILoseTeam.activeSelf);
            // The finish time is the time run, in seconds.
            Assert.InRange(coop.playerEndTime[0], run, run + 0.2f);
            Assert.Empty(Engine.errors);
        }
    }

    [Fact]
    public void SetupChoosesModeBuildsSetlistNamesAndOutfits()
    {
        // Each key translates to its upper-case form, so the texts read, for example, VERSUS or
        // CAP.
        foreach (string k in new[] { "versus", "cooperation", "random", "selection", "progress", "endless", "normal", "lvl", "cap", "tie", "none" })
            TranslationManager.languageDictionary[k] = k.ToUpper();
        SaveData.staUseGameData.singlePlayerMode = false;
        // Only hats 0 and 2, shirt 1 and suit 0 are owned, which is why ChangeHat(1) from hat 0
        // lands on 2 and a random outfit gets shirt 1.
        SaveData.staUseGameData.boughtHats = new System.Collections.Generic.List<int> { 0, 2 };
        SaveData.staUseGameData.boughtShirts = new System.Collections.Generic.List<int> { 1 };
        SaveData.staUseGameData.boughtSuits = new System.Collections.Generic.List<int> { 0 };
        // The menu controls are disabled but kept, so the switch below can set their id, which is
        // expected to be 8.
        Make<MainMenuControls>("MainMenuControls").enabled = false;
        MultiPlayerModeSelection sel = Make<MultiPlayerModeSelection>();
        sel.showcase = Texts(3); sel.lengthShow = MakeText(); sel.selectSetlistMenu = Go("Setlist", false);
        LoadNameInput name = Make<LoadNameInput>("Name");
        name.gameObject.AddComponent<InputField>();
        // With playerNr 2, the field defaults to "Player 3", and LoadNameGame with the same number
        // later shows the saved name.
        name.playerNr = 2;
        name.scriptWASD = Make<GamePadChoose>(); name.scriptArrow = Make<GamePadChoose>();
        // WASD watches input 1, and arrows watch inputs 2 and 5.
        name.scriptWASD.inputs = new[] { 1 }; name.scriptArrow.inputs = new[] { 2, 5 };
        CustomizationControllMenuMulti outfit = Make<CustomizationControllMenuMulti>("Outfit");
        Squirrel(outfit.gameObject);
        outfit.character = outfit.GetComponent<Customizable_Character>();
        outfit.wardrobe = Make<CutomizationMultiHolder>();
        outfit.wardrobe.hats = Sprites(3); outfit.wardrobe.shirts = outfit.wardrobe.rightSleves = outfit.wardrobe.leftSleves = Sprites(3); outfit.wardrobe.suits = Sprites(10);
        outfit.hatName = new[] { "none", "cap", "cap" }; outfit.shirtName = new[] { "none", "tie", "tie" }; outfit.suitName = new[] { "none", "none" };
        outfit.namespaces = Texts(3);
        // playerNumber 1 makes the outfit menu write to slot 1's player data.
        outfit.playerNumber = 1;
        Engine.Frame();
        Assert.Equal(new[] { "VERSUS", "RANDOM", "ENDLESS" }, sel.showcase.Select(t => t.text));
        Assert.Equal("Player 3", name.GetComponent<InputField>().text);

        // Two mode presses, then one press each on selection and length, leave mode 1, selection
        // 1, style 0 and 10 stars to win.
        sel.ModeButton(1); sel.ModeButton(1); sel.LevelSelectionButton(1); sel.gameLengthButton(1);
        Assert.Equal("10", sel.lengthShow.text);
        sel.SelectionSwitch();
        Assert.True(sel.selectSetlistMenu.activeSelf && !sel.gameObject.activeSelf);
        Assert.Equal(8, GameObject.Find("MainMenuControls").GetComponent<MainMenuControls>().id);
        Assert.Equal((1, 1, 0, 10), (SaveData.staUseGameData.modeID, SaveData.staUseGameData.lvlSelectionID, SaveData.staUseGameData.gameStyleID, SaveData.staUseGameData.starToWin));

        // Jump on an input switches its slot in on that input, or out again; typing a name drives nothing.
        PlayerData[] slots = SaveData.staUseGameData.playerData;
        // Jump1 puts slot 1 on input 1, and Jump5 puts slot 3 on input 5. Jump2 leaves slot 2 off,
        // so the count is 3.
        Press("Jump1"); Press("Jump5"); Press("Jump2");
        Engine.Frame();
        Assert.Equal(new[] { true, true, false, true }, slots.Take(4).Select(p => p.isPlayerOn));
        Assert.Equal((1, 5, 3), (slots[1].inputChoose, slots[3].inputChoose, SaveData.staUseGameData.countPlayer));
        // While a name is being typed, both input choosers are disabled, so a further Jump1 keeps
        // slot 1 on. SaveName turns them back on.
        name.ChangeName("Ala");
        Assert.False(name.scriptWASD.enabled || name.scriptArrow.enabled);
        Press("Jump1");
        Assert.True(slots[1].isPlayerOn);
        name.SaveName();
        Assert.True(name.scriptWASD.enabled && name.scriptArrow.enabled);
        LoadNameGame shown = Make<LoadNameGame>();
        shown.gameObject.AddComponent<Text>();
        shown.playerNr = 2;
        Engine.Frame();
        Assert.Equal("Ala", shown.GetComponent<Text>().text);

        outfit.ChangeHat(1);
        Assert.Equal(2, SaveData.staUseGameData.playerData[1].hatID);
        Assert.Same(outfit.wardrobe.hats[2], outfit.character.hatRenderers[0].sprite);
        // The first name text shows the hat's translated name.
        Assert.Equal("CAP", outfit.namespaces[0].text);
        // Save keeps the outfit chosen, by hand or at random.
        outfit.SaveChanges();
        Assert.Equal(2, SaveData.staUseGameData.playerData[1].hatID);
        outfit.RandomSuit();
        // The random outfit can only pick shirt 1, the one owned, and saving keeps it.
        Assert.Equal(1, SaveData.staUseGameData.playerData[1].shirtID);
        Assert.Equal("TIE", outfit.namespaces[1].text);
        outfit.SaveChanges();
        Assert.Equal(1, SaveData.staUseGameData.playerData[1].shirtID);

        SetSceneMulti roots = Make<SetSceneMulti>();
        roots.sceneLocalSingle = Go("Single", false); roots.sceneLocal = Go("Local", false); roots.sceneNetwork = Go("Net", false);
        SetModeCtrl mode = Make<SetModeCtrl>();
        mode.sceneVS = Go("VS", false); mode.sceneCoop = Go("Coop", false); mode.levelObject = Go("Level", false);
        Engine.Frame();
        // Multiplayer, non-single mode shows only the local root, and mode 1 shows the coop scene
        // together with the level object.
        Assert.True(roots.sceneLocal.activeSelf && !roots.sceneNetwork.activeSelf && !roots.sceneLocalSingle.activeSelf);
        Assert.True(mode.sceneCoop.activeSelf && !mode.sceneVS.activeSelf && mode.levelObject.activeSelf);

        SetingSetlist list = Make<SetingSetlist>();
        list.setlist = MakeText(); list.sceneSetlist = new System.Collections.Generic.List<int>();
        // Two levels are added with the same name, and the second is shown as "LVL 3".
        list.AddLevelToSetlist(49); list.AddLevelNameOnScreen("lvl");
        list.AddLevelToSetlist(17); list.AddLevelNameOnScreen("lvl");
        Assert.Equal("LVL" + System.Environment.NewLine + "LVL 3" + System.Environment.NewLine, list.setlist.text);
        list.PlayButton();
        // The stored indices are 4 above the added ones: 49 becomes 53 and 17 becomes 21. Play
        // loads the first.
        Assert.Equal(new[] { 53, 21 }, SaveData.staUseGameData.selectionSetlist);
        Assert.Equal(53, RestartLevelScene.sceneReloadIndex);
        Engine.Frame();
        Assert.Equal("EmptyLoadScene", SceneManager.GetActiveScene().name);
        new GameObject().AddComponent<MultiReplayControll>().ButtonChooseReplay();
        // Replay then targets the setlist's second entry, 21.
        Assert.Equal(21, RestartLevelScene.sceneReloadIndex);
        Assert.Empty(Engine.errors);
    }
}
