/*
 * Tests the story levels: players running, jumping, dying and finishing, the intro and pause menu,
 * apple pickups, and end-of-level rewards and unlocks. Level builds the shared scene pieces and
 * keeps the score, timer, cloud sound, camera and the hidden Blob, BlobText and end panel in
 * fields. Player and EndPanel set fields by reflection, so one list serves several component types
 * and fields a type lacks are skipped. Registered scene builders call these helpers again on each
 * load, so the fields always point at the latest load. The facts step frames or seconds and assert
 * velocities, animator states, texts, PlayerPrefs keys and saved data.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelTests : EngineTest
{
    /// <summary>
    /// These fields are assigned by Level and reassigned every time a registered scene calls it.
    /// </summary>
    ScoreCount score;
    LevelTimer timer;
    AudioSource clouds;
    CameraFollow cam;
    GameObject blob, blobText, endPanel;

    /// <summary>
    /// Creates an inactive object, parented if a parent is given, so a test can see what later
    /// activates it.
    /// </summary>
    static GameObject Hidden(string name, GameObject parent = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Sets tag, trigger flag and world position on the collider that Make returns; trigger
    /// defaults to false.
    /// </summary>
    static T Box<T>(string name, string tag, Vector3 at, bool trigger = false) where T : Collider2D
    {
        T c = Make<T>(name);
        c.tag = tag;
        c.isTrigger = trigger;
        c.transform.position = at;
        return c;
    }

    /// <summary>The objects every level holds: Scripts, Clouds, camera, a floor on the ground layer.</summary>
    void Level(int maxApples = 2, int maxGold = 1)
    {
        GameObject scripts = new GameObject("Scripts");
        scripts.AddComponent<AudioSource>();
        score = scripts.AddComponent<ScoreCount>();
        score.MaxLvlScoreApple = maxApples;
        score.MaxLvlScoreGoldApple = maxGold;
        score.txtAppleScore = MakeText("Apples");
        score.txtGoldAppleScore = MakeText("Gold");
        score.infoUItxtAppleScore = MakeText("InfoApples");
        score.infoUItxtGoldAppleScore = MakeText("InfoGold");
        timer = scripts.AddComponent<LevelTimer>();
        timer.timerText = MakeText("Time");
        clouds = Make<AudioSource>("Sound", new GameObject("Clouds"));
        cam = Make<CameraFollow>("Main Camera");
        // A 400-wide floor at y = -1 on layer 8, the layer that the players' ground mask 1 << 8
        // selects.
        Box<BoxCollider2D>("Floor", "Untagged", new Vector3(0, -1, 0)).size = new Vector2(400, 1);
        GameObject.Find("Floor").layer = 8;
        blob = Hidden("Blob");
        blobText = Hidden("BlobText");
        endPanel = Hidden("EndPanel");
    }

    /// <summary>A player standing on the floor, wired as the scene wires it.</summary>
    T Player<T>(float x, string tag = "Player") where T : MonoBehaviour
    {
        GameObject p = new GameObject(tag) { tag = tag };
        p.transform.position = new Vector3(x, 0, 0);
        p.AddComponent<Rigidbody2D>();
        p.AddComponent<BoxCollider2D>();
        p.AddComponent<Animator>();
        p.AddComponent<AudioSource>();
        T m = p.AddComponent<T>();
        GameObject grounder = new GameObject("Grounder");
        grounder.transform.SetParent(p.transform);
        grounder.transform.localPosition = new Vector3(0, -0.5f, 0);
        // GetField returns null for a field that T lacks and ?. then skips it, so one list serves
        // PlayerManager, PlayerManagerWinter and PlayerManagerAstro. The grounder sits 0.5 below
        // the player.
        var wiring = new (string, object)[] { ("speedX", 5f), ("jumSpeedY", 10f), ("jumTwoSpeedY", 8f), ("grounder", grounder.transform),
            ("radius", 0.1f), ("ground", (LayerMask)(1 << 8)), ("boom", new GameObject("Boom")), ("Blob", blob), ("BlobText", blobText), ("EndLevelUI", endPanel) };
        foreach (var (field, value) in wiring) typeof(T).GetField(field)?.SetValue(m, value);
        return m;
    }

    static Animator Anim(Component c) { return c.GetComponent<Animator>(); }
    static Rigidbody2D Body(Component c) { return c.GetComponent<Rigidbody2D>(); }

    [Fact]
    public void PlayersRunJumpBreakBoxesDieAndFinish()
    {
        Level();
        // The three players stand 100 apart, so none of them touches another.
        PlayerManager squirrel = Player<PlayerManager>(0);
        PlayerManagerWinter winter = Player<PlayerManagerWinter>(100);
        winter.acceleration = 30;
        winter.snowBoxFlash = new GameObject("Flash");
        PlayerManagerAstro astro = Player<PlayerManagerAstro>(-100);
        cam.cel = squirrel.gameObject;
        Achievements achiws = SaveData.staUseGameData.achiws;

        // After three frames of right input, squirrel and astro move at speedX 5 with State 2,
        // while winter, accelerating at 30, is still between 0.5 and 1.5.
        Input.SetAxis("Horizontal", 1);
        Engine.Frames(3);
        Assert.Equal(new[] { 5f, 5f }, new[] { Body(squirrel).velocity.x, Body(astro).velocity.x });
        Assert.Equal(new[] { 2, 2 }, new[] { Anim(squirrel).GetInteger("State"), Anim(astro).GetInteger("State") });
        Assert.InRange(Body(winter).velocity.x, 0.5f, 1.5f);
        // Ten more frames bring winter to between 5 and 5.7. Two frames of reverse input cut that
        // by more than 0.5, and after release squirrel stops at once while winter keeps sliding.
        Engine.Frames(10);
        float slide = Body(winter).velocity.x;
        Assert.InRange(slide, 5f, 5.7f);
        Input.SetAxis("Horizontal", -1);
        Engine.Frames(2);
        Assert.True(Body(winter).velocity.x < slide - 0.5f);
        Input.SetAxis("Horizontal", 0);
        Engine.Frames(2);
        Assert.Equal(0f, Body(squirrel).velocity.x);
        Assert.InRange(Body(winter).velocity.x, 0.5f, slide - 0.1f);
        // A hundred idle frames bring winter to rest.
        Engine.Frames(100);
        Assert.InRange(Body(winter).velocity.x, 0f, 0.01f);
        Input.SetAxis("Horizontal", -1);
        Engine.Frames(2);
        // Facing left sets scale x to -1 for squirrel and astro and to -0.3 for winter.
        Assert.Equal(new[] { -1f, -1f }, new[] { squirrel.transform.localScale.x, astro.transform.localScale.x });
        Assert.Equal(-0.3f, winter.transform.localScale.x);
        Input.SetAxis("Horizontal", 0);
        // The mobile path: winter gets SideWalkRight with mobileUIOn, the others get WalkRight on
        // Android. Twenty frames reach the same speeds, and StopMoving then brings all three to
        // rest.
        winter.mobileUIOn = true;
        winter.SideWalkRight();
        Application.platform = RuntimePlatform.Android;
        squirrel.WalkRight(); astro.WalkRight();
        Engine.Frames(20);
        Assert.InRange(Body(winter).velocity.x, 5f, 5.7f);
        Assert.Equal(new[] { 5f, 5f }, new[] { Body(squirrel).velocity.x, Body(astro).velocity.x });
        winter.StopMoving(); squirrel.StopMoving(); astro.StopMoving();
        Engine.Frames(100);
        Application.platform = RuntimePlatform.LinuxPlayer;
        Assert.InRange(Body(winter).velocity.x, 0f, 0.01f);
        Assert.Equal(new[] { 0f, 0f }, new[] { Body(squirrel).velocity.x, Body(astro).velocity.x });

        // The first jump sets velocity y to jumSpeedY 10, and five frames later gravityScale is
        // above 1.
        Press("Jump");
        Assert.Equal(10f, Body(squirrel).velocity.y);
        Engine.Frames(5);
        Assert.True(Body(squirrel).gravityScale > 1);
        // Two more presses give the second jump at jumTwoSpeedY 8 with State 4; stats[12] and
        // stats[13] each reach 3 after the three presses.
        Press("Jump");
        Engine.Frame();
        Press("Jump");
        Engine.Frame();
        Assert.Equal(new[] { 8f, 8f }, new[] { Body(squirrel).velocity.y, Body(astro).velocity.y });
        Assert.Equal(new[] { 4, 4 }, new[] { Anim(squirrel).GetInteger("State"), Anim(astro).GetInteger("State") });
        Assert.Equal(new[] { 3, 3 }, new[] { achiws.stats[12], achiws.stats[13] });

        // A SNOWBOX on winter puts a Flash clone at the box's position, and the box is gone within
        // 0.3 s.
        Collider2D box = Box<BoxCollider2D>("Box", "SNOWBOX", winter.transform.position);
        Engine.Frame();
        Assert.Equal(box.transform.position, GameObject.Find("Flash(Clone)").transform.position);
        Engine.Seconds(0.3f);
        Assert.True(box == null);

        // A WAVE on winter shows Blob and BlobText, pauses the timer, mutes the clouds, spawns a
        // Boom clone, counts achiwmentProgress[0], parks winter at (-100, -100, -100) with a
        // Static body and clears the camera's cel.
        Box<BoxCollider2D>("Wave", "WAVE", winter.transform.position);
        Engine.Frame();
        Assert.True(blob.activeSelf && blobText.activeSelf && timer.paused && clouds.mute);
        Assert.NotNull(GameObject.Find("Boom(Clone)"));
        Assert.Equal(1, achiws.achiwmentProgress[0]);
        Assert.Equal(new Vector3(-100, -100, -100), winter.transform.position);
        Assert.Equal(RigidbodyType2D.Static, Body(winter).bodyType);
        Assert.Null(cam.cel);
        // After EnablePlayer, WalkRight restores the facing scale of 0.3.
        winter.EnablePlayer();
        winter.WalkRight();
        Assert.Equal(0.3f, winter.transform.localScale.x);

        // On Android the astro player hands the mobile UI to checkpoint_control before hiding it.
        checkpoint_control control = Make<checkpoint_control>("CHECKPOINT CONTROL");
        GameObject mobileUI = new GameObject("MOBILE UI");
        Make<UIMenuCTRL>("GAMECTRL").MobileUI = mobileUI;
        Application.platform = RuntimePlatform.Android;
        // The second death raises achiwmentProgress[0] to 2.
        Box<BoxCollider2D>("Wave", "WAVE", astro.transform.position);
        Engine.Frame();
        Application.platform = RuntimePlatform.LinuxPlayer;
        Assert.Same(mobileUI, control.MOBILEUI);
        Assert.False(mobileUI.activeSelf || astro.gameObject.activeSelf);
        Assert.Equal(2, achiws.achiwmentProgress[0]);

        // With 3 apples and 1 gold, the sign pays money 3 and premiumMoney 1, shows the end panel
        // and writes the save file. body is fetched first because squirrel is destroyed, yet its
        // Animator is still read afterwards for State 6.
        score.LevelScoreApple = 3;
        score.LevelScoreGoldApple = 1;
        Rigidbody2D body = Body(squirrel);
        Box<BoxCollider2D>("Sign", "SIGNLVL", squirrel.transform.position, trigger: true);
        Engine.Frame();
        Assert.True(endPanel.activeSelf && squirrel == null);
        Assert.Equal(6, Anim(body).GetInteger("State"));
        Assert.Equal(new[] { 3f, 1f }, new[] { SaveData.staUseGameData.money, SaveData.staUseGameData.premiumMoney });
        Assert.True(File.Exists(Path.Combine(folder, "GameDataFile.data")));
        Assert.Empty(Engine.errors);
    }

    /// <summary>
    /// Assigned by PlayScene on every load of Level5.
    /// </summary>
    UIMenuCTRL menu;
    PlayerManager squirrel;

    /// <summary>A level as the menu loads it: intro panel, pause menu and the player held by the intro.</summary>
    void PlayScene()
    {
        // PlayScene is Level5's builder, so each load rebuilds the level and reassigns squirrel
        // and menu; the LevelInfo intro is added last.
        Level();
        squirrel = Player<PlayerManager>(0);
        cam.cel = squirrel.gameObject;
        Make<EventSystem>();
        menu = Make<UIMenuCTRL>("GAMECTRL");
        menu.GamePanel = Hidden("GamePanel");
        menu.btnResume = Make<AddToEventSystem>("Resume", menu.GamePanel).gameObject;
        menu.OptionsPanel = Hidden("Options");
        menu.MobileUI = Hidden("MobileUI");
        Make<LevelInfo>("Intro");
    }

    [Fact]
    public void IntroTimerCameraPauseReplayAndLeave()
    {
        // LoadNow(5) loads the scene registered as Level5.
        SceneManager.RegisterScene("EmptyLoadScene", () => Make<RestartLevelScene>());
        SceneManager.RegisterScene("Level5", PlayScene);
        SceneManager.LoadNow(5);
        // While the intro is up, holding right leaves the player disabled at x 0 and the timer at
        // 0:0:0.
        Input.SetAxis("Horizontal", 1);
        Engine.Frames(5);
        Assert.False(squirrel.enabled);
        Assert.Equal(0f, squirrel.transform.position.x);
        Assert.Equal("0:0:0", timer.timerText.text);

        // Return held for one frame dismisses the intro. After 1.1 s timer.seconds is 1, the
        // player is between 5 and 6, and the camera matches its x with y 0.55.
        Input.SetKey(KeyCode.Return, true);
        Engine.Frame();
        Input.SetKey(KeyCode.Return, false);
        Engine.Seconds(1.1f);
        Assert.Null(GameObject.Find("Intro"));
        Assert.Equal(1f, timer.seconds);
        Assert.StartsWith("0:1:", timer.timerText.text);
        Assert.InRange(squirrel.transform.position.x, 5f, 6f);
        Assert.Equal(squirrel.transform.position.x, cam.transform.position.x);
        Assert.Equal(0.55f, cam.transform.position.y, 3);

        // Cancel pauses the game: GamePanel shown, clouds muted and timeScale 0, and twenty frames
        // change neither the timer text nor the player's x.
        Press("Cancel");
        Assert.True(menu.GamePanel.activeSelf && clouds.mute);
        Assert.Equal(0f, Time.timeScale);
        string time = timer.timerText.text;
        float x = squirrel.transform.position.x;
        Engine.Frames(20);
        Assert.Equal(time, timer.timerText.text);
        Assert.Equal(x, squirrel.transform.position.x);
        // With Options open, Cancel closes Options only; the next Cancel, a frame later, resumes
        // with timeScale 1.
        menu.OptionsPanel.SetActive(true);
        Press("Cancel");
        Assert.True(!menu.OptionsPanel.activeSelf && menu.GamePanel.activeSelf);
        Engine.Frame();
        Press("Cancel");
        Assert.False(menu.GamePanel.activeSelf || clouds.mute);
        Assert.Equal(1f, Time.timeScale);
        // ResetInputMy clears the horizontal axis that was still held from the start of the test.
        Make<InputClear>().ResetInputMy();
        Assert.Equal(0f, Input.GetAxisRaw("Horizontal"));

        // ReplayLevel passes through EmptyLoadScene and reloads Level5 within 1.05 s with the
        // player back at x 0; LoadScene then reaches Menu within 1.1 s.
        menu.ReplayLevel();
        Engine.Frame();
        Assert.Equal("EmptyLoadScene", SceneManager.GetActiveScene().name);
        Engine.Seconds(1.05f);
        Assert.Equal("Level5", SceneManager.GetActiveScene().name);
        Assert.Equal(0f, squirrel.transform.position.x);
        menu.LoadScene("Menu");
        Engine.Seconds(1.1f);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.Empty(Engine.errors);
    }

    /// <summary>
    /// Only gold apples get the hidden GetPoint child, with a GoldText renderer and four sprites to
    /// pick from.
    /// </summary>
    static ApplePoint Apple(float x, bool gold = false)
    {
        ApplePoint apple = Make<ApplePoint>("Apple");
        apple.transform.position = new Vector3(x, 0, 0);
        apple.gameObject.AddComponent<SpriteRenderer>();
        apple.gameObject.AddComponent<CircleCollider2D>().isTrigger = true;
        apple.gameObject.AddComponent<ParticleSystem>();
        apple.goldApple = gold;
        if (gold)
        {
            apple.getPoint = Hidden("GetPoint", apple.gameObject);
            apple.goldTextHolder = Make<SpriteRenderer>("GoldText", apple.getPoint);
            apple.goldTexts = new[] { new Sprite(), new Sprite(), new Sprite(), new Sprite() };
        }
        return apple;
    }

    /// <summary>
    /// Moves who straight onto what and runs one frame, with no step away first.
    /// </summary>
    static void Touch(Component who, Component what)
    {
        who.transform.position = what.transform.position;
        Engine.Frame();
    }

    [Fact]
    public void ApplesAndGoldApplesScoreForTheirPlayer()
    {
        Level(maxApples: 2, maxGold: 1);
        // The multiplayer counter sits on Scripts beside the ScoreCount.
        ScoreCountMultiNormal multi = score.gameObject.AddComponent<ScoreCountMultiNormal>();
        multi.P2txtAppleScore = MakeText("P2Apples");
        Rigidbody2D player = Box<BoxCollider2D>("Player", "Player", new Vector3(-10, 5, 0)).gameObject.AddComponent<Rigidbody2D>();
        Rigidbody2D player2 = Box<BoxCollider2D>("Player2", "Player2", new Vector3(-20, 5, 0)).gameObject.AddComponent<Rigidbody2D>();
        ApplePoint first = Apple(10), second = Apple(20), gold = Apple(30, gold: true), fourth = Apple(40);
        Engine.Frame();
        // After the first frame the info text shows the maximum, x 2, and the gold text shows x 0
        // with /1 on a new line.
        Assert.Equal("x 2", score.infoUItxtAppleScore.text);
        Assert.Equal("x 0" + Environment.NewLine + "/1", score.txtGoldAppleScore.text);

        // The first apple shows x 1 over /2 in white, gives money 1 and achiwmentProgress[1] 1,
        // starts the particles, removes the collider and is destroyed within 0.4 s; reaching the
        // maximum turns the text green.
        Touch(player, first);
        Assert.Equal("x 1" + Environment.NewLine + "/2", score.txtAppleScore.text);
        Assert.Equal(Color.white, score.txtAppleScore.color);
        Assert.Equal(1f, SaveData.staUseGameData.money);
        Assert.Equal(1, SaveData.staUseGameData.achiws.achiwmentProgress[1]);
        Assert.True(first.GetComponent<ParticleSystem>().isPlaying);
        Assert.Null(first.GetComponent<CircleCollider2D>());
        Engine.Seconds(0.4f);
        Assert.True(first == null);
        Touch(player, second);
        Assert.Equal(Color.green, score.txtAppleScore.color);

        // Kept in locals because the pickup destroys both gold and getPoint; goldText is expected
        // to stay active, showing one of the four sprites.
        GameObject getPoint = gold.getPoint, goldText = gold.goldTextHolder.gameObject;
        Touch(player, gold);
        Assert.Equal(new[] { 2, 1 }, new[] { score.LevelScoreApple, score.LevelScoreGoldApple });
        Assert.Equal(Color.green, score.txtGoldAppleScore.color);
        Assert.Equal(1f, SaveData.staUseGameData.premiumMoney);
        Assert.Equal(1, SaveData.staUseGameData.achiws.achiwmentProgress[2]);
        Assert.True(gold == null && getPoint == null);
        Assert.Contains(goldText.GetComponent<SpriteRenderer>().sprite, gold.goldTexts);
        Assert.True(goldText.activeInHierarchy);

        // Player2's apple counts only in PLevelScoreApple[1] and P2txtAppleScore, and
        // LevelScoreApple stays 2.
        Touch(player2, fourth);
        Assert.Equal(1, multi.PLevelScoreApple[1]);
        Assert.Equal("x 1", multi.P2txtAppleScore.text);
        Assert.Equal(2, score.LevelScoreApple);
        Assert.Empty(Engine.errors);
    }

    /// <summary>An end panel (EndLevelUI or EndLevelMultiRunnerUI) with its texts and three hidden stars.</summary>
    static T EndPanel<T>(GameObject panel) where T : MonoBehaviour
    {
        T ui = panel.AddComponent<T>();
        // Fields that a panel type lacks are skipped, as in Player; recordMMssSS is 20000 and the
        // three stars start hidden.
        var wiring = new (string, object)[] { ("appleScoreTxt", MakeText("AppleScore", panel)), ("goldAppleScoreTxt", MakeText("GoldScore", panel)),
            ("timeScoreTxt", MakeText("TimeScore", panel)), ("recordMMssSS", 20000f), ("btnHome", new GameObject("Home")), ("cutSceneCtrl", Hidden("CutScene")),
            ("stars", new[] { Hidden("Star1", panel), Hidden("Star2", panel), Hidden("Star3", panel) }) };
        foreach (var (field, value) in wiring) typeof(T).GetField(field)?.SetValue(ui, value);
        return ui;
    }

    /// <summary>
    /// GetField without binding flags finds public fields only; returns each star's activeSelf in
    /// array order.
    /// </summary>
    static bool[] Stars(Component ui) { return Array.ConvertAll((GameObject[])ui.GetType().GetField("stars").GetValue(ui), s => s.activeSelf); }

    [Fact]
    public void ReachingTheSignPaysShowsStarsUnlocksAndEnds()
    {
        // Assigned by the scene builders below when each scene loads.
        EndLevelUI ui = null;
        EndLevelMultiRunnerUI runnerUI = null;
        Rigidbody2D runner = null;
        PlayerManagerAstro astro = null;
        SceneManager.RegisterScene("Level44", () => { Level(); astro = Player<PlayerManagerAstro>(0); ui = EndPanel<EndLevelUI>(endPanel); });
        SceneManager.RegisterScene("Level20", () =>
        {
            Level();
            runner = Box<BoxCollider2D>("Runner", "Player1", Vector3.zero).gameObject.AddComponent<Rigidbody2D>();
            runnerUI = EndPanel<EndLevelMultiRunnerUI>(Hidden("RunnerPanel"));
        });
        // completed starts at 7 and is expected to be 8 after the level.
        SaveData.staUseGameData.achiws.completed = 7;
        SceneManager.LoadNow(44);
        // The sign is added after the load, at x = 10, and points at that load's endPanel.
        EndLevelSign sign = Box<BoxCollider2D>("Sign", "SIGNLVL", new Vector3(10, 0, 0)).gameObject.AddComponent<EndLevelSign>();
        sign.EndLevelUI = endPanel;
        Press(KeyCode.Y);
        Engine.Seconds(1f);
        score.LevelScoreApple = 2;
        score.LevelScoreGoldApple = 1;
        // With 2 apples and 1 gold, the maximums of Level's defaults, all three stars light, astro
        // and btnHome are destroyed, the timer pauses and the clouds mute.
        Touch(astro, sign);
        Engine.Frame();
        Assert.True(astro == null && ui.btnHome == null && timer.paused && clouds.mute);
        Assert.Equal(new[] { true, true, true }, Stars(ui));
        Assert.Equal(new[] { "x 2", "x 1", timer.timerText.text }, new[] { ui.appleScoreTxt.text, ui.goldAppleScoreTxt.text, ui.timeScoreTxt.text });
        Assert.StartsWith("0:1:", ui.timeScoreTxt.text);
        // LevelStars44 is 3 and LevelScr44 is 1, and both Level45 and Level48 are unlocked.
        Assert.Equal(new[] { 3, 1, 1, 1 }, new[] { "LevelStars44", "LevelScr44", "Level45", "Level48" }.Select(k => PlayerPrefs.GetInt(k)));
        // Replacing the profile and loading the last saved one shows that the rewards were
        // written: money 2, premiumMoney 1 and the achievement values below.
        SaveData.staUseGameData = new GameDataClass(6);
        SaveData.LoadLastProfile();
        Achievements achiws = SaveData.staUseGameData.achiws;
        Assert.Equal(new[] { 2f, 1f }, new[] { SaveData.staUseGameData.money, SaveData.staUseGameData.premiumMoney });
        Assert.True(achiws.achiwmentsSingle[5] && achiws.achiwmentsSingle[8]);
        Assert.Equal(new[] { 8, 3, 1 }, new[] { achiws.completed, achiws.achiwmentProgress[3], achiws.stats[6] });
        // On Level44, LoadNextLvl shows the cut scene and stays in the level.
        ui.LoadNextLvl();
        Engine.Frame();
        Assert.True(ui.cutSceneCtrl.activeSelf);
        Assert.Equal("Level44", SceneManager.GetActiveScene().name);

        SceneManager.LoadNow(20);
        sign = Box<BoxCollider2D>("Sign", "SIGNLVL", new Vector3(10, 0, 0)).gameObject.AddComponent<EndLevelSign>();
        sign.multiRunner = true;
        // Only the first entry is a panel; the second is null.
        sign.endLevelMultiRunnerUI = new[] { runnerUI.gameObject, null };
        // No apples and 1 gold give stars false, true, true, LevelStars20 2 and Level21 unlocked.
        score.LevelScoreGoldApple = 1;
        Touch(runner, sign);
        Engine.Frame();
        Assert.True(runner == null && runnerUI.gameObject.activeSelf);
        Assert.Equal(new[] { false, true, true }, Stars(runnerUI));
        Assert.Equal(new[] { 2, 1, 1 }, new[] { "LevelStars20", "LevelScr20", "Level21" }.Select(k => PlayerPrefs.GetInt(k)));
        runnerUI.LoadNextLvl();
        Engine.Frame();
        Assert.Equal("Level21", SceneManager.GetActiveScene().name);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void AWorseReplayKeepsTheBestScoreAndStarsAndCountsTheLevelOnce()
    {
        EndLevelUI ui = null;
        SceneManager.RegisterScene("EmptyLoadScene", () => Make<RestartLevelScene>());
        SceneManager.RegisterScene("Level5", () => { Level(); ui = EndPanel<EndLevelUI>(endPanel); });
        // achiwmentsSingle[6] is already true and progress[3] is 118 before the two runs.
        SaveData.staUseGameData.achiws.achiwmentsSingle[6] = true;
        SaveData.staUseGameData.achiws.achiwmentProgress[3] = 118;
        SteamManager.SetInitializedForTest(true);
        try
        {
            // Level5 is loaded twice, ending first with 1 gold and then with 0; ui is the second
            // run's panel.
            foreach (int gold in new[] { 1, 0 })
            {
                SceneManager.LoadNow(5);
                score.LevelScoreGoldApple = gold;
                endPanel.SetActive(true);
                Engine.Frame();
            }
            // SINGLE_7 must be unlocked while the Steam stub reports itself initialised, and the
            // finally block resets the stub.
            Assert.True(Steamworks.SteamUserStats.GetAchievement("SINGLE_7", out bool got) && got);
        }
        finally { SteamManager.SetInitializedForTest(false); }
        Assert.Equal(new[] { false, false, true }, Stars(ui));
        // The stored stars and score keep the first run's values, and stats[6] counts the level
        // only once.
        Assert.Equal(new[] { 2, 1, 1 }, new[] { "LevelStars5", "LevelScr5", "Level6" }.Select(k => PlayerPrefs.GetInt(k)));
        Assert.Equal(1, SaveData.staUseGameData.achiws.stats[6]);
        // Here LoadNextLvl reaches Level6 within 1.1 s.
        ui.LoadNextLvl();
        Engine.Seconds(1.1f);
        Assert.Equal("Level6", SceneManager.GetActiveScene().name);
        Assert.Empty(Engine.errors);
    }
}
