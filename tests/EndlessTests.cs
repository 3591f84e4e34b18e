/*
 * Drives the endless apple mode through the engine harness and checks how a run starts on a key,
 * scores, scrolls, ends and is saved. Helpers build tiles with two animated children, apples with
 * a hidden GetPoint child, a score counter with three hidden stars, and an end menu that shares
 * those star objects. The long fact wires every component by hand before the first frame, then
 * advances simulated time in steps and checks state between them, so each later assertion depends
 * on the timing of the steps before it. The other two facts call the score counter directly, with
 * no player, to check star thresholds and a run that scores below the stored best.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class EndlessTests : EngineTest
{
    /// <summary>
    /// Parents first and then sets transform.position, so x is a world position and not an offset
    /// from the parent.
    /// </summary>
    static GameObject Obj(string name, float x = 0, string tag = "Untagged", GameObject parent = null)
    {
        GameObject go = new GameObject(name) { tag = tag };
        if (parent != null) go.transform.SetParent(parent.transform);
        go.transform.position = new Vector3(x, 0, 0);
        return go;
    }

    /// <summary>A track tile: two animated children, as ScrollingObject expects.</summary>
    static GameObject Tile(string name, float x, GameObject parent = null)
    {
        GameObject tile = Obj(name, x, parent: parent);
        Obj("Anim0", x, parent: tile).AddComponent<Animator>();
        Obj("Anim1", x, parent: tile).AddComponent<Animator>();
        return tile;
    }

    /// <summary>
    /// Builds a trigger apple worth the given points. getPoint is an inactive child holding a
    /// GoldText child, and plain apples get one as well as gold ones.
    /// </summary>
    static ApplePointEndless Apple(float x, int points, bool gold)
    {
        GameObject go = Obj(gold ? "GoldApple" : "Apple", x);
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<CircleCollider2D>().isTrigger = true;
        go.AddComponent<ParticleSystem>();
        ApplePointEndless apple = go.AddComponent<ApplePointEndless>();
        apple.applePoint = points;
        apple.goldApple = gold;
        apple.getPoint = Obj("GetPoint", x, parent: go);
        Obj("GoldText", x, parent: apple.getPoint);
        apple.getPoint.SetActive(false);
        return apple;
    }

    /// <summary>The score counter of a track on "Scripts", with three stars.</summary>
    static ScoreCountEndless Score(params int[] scoreToStar)
    {
        // The counter sits on an object named Scripts, which also carries an AudioSource; every
        // call here passes scoreToStar lowest first.
        GameObject scripts = Obj("Scripts");
        scripts.AddComponent<AudioSource>();
        ScoreCountEndless score = scripts.AddComponent<ScoreCountEndless>();
        score.scoreToStar = scoreToStar;
        score.txtAppleScore = MakeText("AppleText");
        score.imgScoreProgressBar = Make<Image>("Bar");
        score.starsObj = new GameObject[3];
        // Each star starts inactive, so an active star in an assertion can only have been switched
        // on by the score code.
        for (int i = 0; i < 3; i++) { score.starsObj[i] = Obj("Star" + i); score.starsObj[i].SetActive(false); }
        return score;
    }

    /// <summary>
    /// starsUI is the counter's own array, so the menu and the counter refer to the same star
    /// objects, while starsSummary holds the menu's own three children.
    /// </summary>
    static endEndlessUI EndMenu(int id, ScoreCountEndless score)
    {
        GameObject menu = Obj("EndMenu");
        endEndlessUI end = menu.AddComponent<endEndlessUI>();
        end.id = id;
        end.starsUI = score.starsObj;
        end.starsSummary = new[] { Obj("Sum0", parent: menu), Obj("Sum1", parent: menu), Obj("Sum2", parent: menu) };
        end.scoreText = MakeText("EndScore", menu);
        // The menu starts hidden; the facts show it either through the run ending or by activating
        // it directly, and then check what it wrote.
        menu.SetActive(false);
        return end;
    }

    [Fact]
    public void KeyStartsRunThatScoresScrollsAndEndsWithBestScore()
    {
        // Stores a best of 250 for tracks 1, 3 and 4 but not for track 2, the id of this run's end
        // menu, so track 2 has no best before the run.
        for (int t = 1; t <= 4; t++) if (t != 2) PlayerPrefs.SetInt("bestScoreAppleEndless" + t, 250);
        // Gives the save data starting values so the end of the run can be checked as increments;
        // money, for example, goes from 10 to 210, which is 10 plus the 200 points scored.
        SaveData.staUseGameData.achiws.achiwmentProgress[3] = 120;
        SaveData.staUseGameData.money = 10;

        GameObject cam = Obj("Main Camera", tag: "MainCamera");
        cam.AddComponent<Camera>();
        cam.AddComponent<CameraFollow>();
        Obj("AudioCloud", parent: Obj("Clouds")).AddComponent<AudioSource>();
        // Thresholds are 100, 200 and 400. The two 100-point apples bring the score to 200, which
        // lights the first two stars.
        ScoreCountEndless score = Score(100, 200, 400);
        score.gameObject.AddComponent<LevelTimer>().timerText = MakeText("Timer");
        RandomSceneScroll random = score.gameObject.AddComponent<RandomSceneScroll>();
        // lotScene is 3, and after the first frame every entry of sceneRandEndlArray is asserted
        // to lie between 0 and 2.
        random.lotScene = 3;
        endEndlessUI end = EndMenu(2, score);

        GameObject playerGo = Obj("Player", tag: "Player");
        Rigidbody2D body = playerGo.AddComponent<Rigidbody2D>();
        playerGo.AddComponent<BoxCollider2D>();
        playerGo.AddComponent<Animator>();
        playerGo.AddComponent<AudioSource>();
        PlayerManager player = playerGo.AddComponent<PlayerManager>();
        // The player and the wave are disabled and the wave object is inactive; the assertions
        // after Space show which of these the key changes straight away and which only after half
        // a second.
        player.enabled = false;
        player.speedX = 5;
        player.grounder = Obj("Grounder", parent: playerGo).transform;
        // Blob is the end menu object itself, so the player's fail path shows the menu.
        player.Blob = end.gameObject;
        player.BlobText = Obj("FailText");
        player.BlobText.SetActive(false);
        player.boom = Obj("Boom", -50);

        // The wave starts at x = -10 with tag WAVE. The CRATE at x = -5 lies in its path and is
        // later asserted destroyed.
        GameObject waveGo = Obj("Wave", -10, "WAVE");
        waveGo.AddComponent<BoxCollider2D>();
        waveGo.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        ToxicWave wave = waveGo.AddComponent<ToxicWave>();
        wave.enabled = false;
        wave.speedWave = 1;
        wave.endMenu = end.gameObject;
        wave.rbPlayer = body;
        waveGo.SetActive(false);
        GameObject crate = Obj("Crate", -5, "CRATE");
        crate.AddComponent<BoxCollider2D>();

        // Normal and Gold are the templates for new tiles. Tile0 to Tile2 sit at 0, 10 and 20
        // under Tiles, which matches backgroundSize 10.
        GameObject normal = Tile("Normal", 0), gold = Tile("Gold", 0);
        ScrollingObject tiles = Obj("Tiles").AddComponent<ScrollingObject>();
        for (int i = 0; i < 3; i++) Tile("Tile" + i, 10 * i, tiles.gameObject);
        tiles.backgroundSize = 10;
        tiles.player = playerGo.transform;
        tiles.prefBackgrund = new[] { normal };
        tiles.prefBackgrundGold = new[] { gold };
        tiles.timeToRandomScene = 3;
        ScrollingBackground backdrop = Obj("Backdrop").AddComponent<ScrollingBackground>();
        for (int i = 0; i < 3; i++) Obj("Back" + i, 10 * i, parent: backdrop.gameObject);
        backdrop.backgroundSize = 10;
        backdrop.player = playerGo.transform;
        // The apples at x = 3 and x = 8 are worth 100 each, and the second is gold; the player
        // running right passes both.
        Apple(3, 100, false);
        ApplePointEndless goldApple = Apple(8, 100, true);

        StartEndless1Player start = Obj("GAMECTRL").AddComponent<StartEndless1Player>();
        start.playerScript = player;
        start.levelInfUI = Obj("LevelInfo");
        start.redFlare = Obj("RedFlare");
        start.redFlare.SetActive(false);
        start.toxicWave = waveGo;
        start.toxicWaveScript = wave;

        // After one frame the text shows 0 / 100, the score over the first threshold.
        Engine.Frame();
        Assert.Equal("0 / 100", score.txtAppleScore.text);
        Assert.All(RandomSceneScroll.sceneRandEndlArray, s => Assert.InRange(s, 0, 2));
        // Space shows the flare and the wave at once but leaves the player and wave scripts off
        // and hides the level info.
        Press(KeyCode.Space);
        Assert.True(start.redFlare.activeSelf && waveGo.activeSelf);
        Assert.False(start.levelInfUI.activeSelf || player.enabled || wave.enabled);
        // Half a second later the flare is hidden, both scripts are enabled and the starter
        // component is gone.
        Engine.Seconds(0.5f);
        Assert.False(start.redFlare.activeSelf);
        Assert.True(player.enabled && wave.enabled);
        Assert.Null(Object.FindObjectOfType<StartEndless1Player>());

        // Right is held for 4.6 seconds in all, and at speedX 5 that is about 23, so the player is
        // asserted between 22 and 24.
        Input.SetAxis("Horizontal", 1);
        Engine.Seconds(2.2f);
        // The wave covers more than speedWave alone would, and has cleared the crate.
        Assert.True(waveGo.transform.position.x > -10 + 2 * 2.2f);
        Assert.True(crate == null);
        Engine.Seconds(2.4f);
        Input.SetAxis("Horizontal", 0);
        Assert.InRange(playerGo.transform.position.x, 22, 24);
        // Tiles were spawned past the player (gold once timeToRandomScene had passed), the backdrop recycled.
        Assert.Null(GameObject.Find("Tile0"));
        // Tile0 has been removed and new tiles continue 10 apart after the last original one at
        // 20: the normal clone at 30, then the gold clone at 40.
        Assert.Equal(30, GameObject.Find("Normal(Clone)").transform.position.x, 3);
        Assert.Equal(40, GameObject.Find("Gold(Clone)").transform.position.x, 3);
        // The backdrop's first two children have moved ahead to 30 and 40, while the third stays
        // at 20.
        Assert.Equal(new[] { 30f, 40f, 20f }, new[] { 0, 1, 2 }.Select(i => backdrop.transform.GetChild(i).position.x));
        Assert.True(score.starsObj[0].activeSelf && score.starsObj[1].activeSelf && !score.starsObj[2].activeSelf);
        // At 200 points the stars for 100 and 200 are lit; the text shows the next threshold, 400,
        // and the bar is 200 / 400 = 0.5.
        Assert.Equal("200 / 400", score.txtAppleScore.text);
        Assert.Equal(0.5f, score.imgScoreProgressBar.fillAmount);
        Assert.Equal(1, ScoreCountEndless.LevelScoreGoldApple);

        // Five seconds with the player standing still end the run and show the end menu; one more
        // second leaves the wave where it stopped.
        Engine.Seconds(5);
        Assert.True(end.gameObject.activeSelf);
        float waveX = waveGo.transform.position.x;
        Engine.Seconds(1);
        Assert.Equal(waveX, waveGo.transform.position.x);
        Assert.Equal("200", end.scoreText.text);
        // The summary star for the second threshold is on and the one for the third is off,
        // matching a score of 200.
        Assert.True(end.starsSummary[1].activeSelf && !end.starsSummary[2].activeSelf);
        var achiws = SaveData.staUseGameData.achiws;
        // stats[16] and stats[9] both take the score, and the track 2 best becomes 200 because no
        // best was stored for it.
        Assert.Equal(new[] { 200, 200 }, new[] { achiws.stats[16], achiws.stats[9] });
        Assert.Equal(200, PlayerPrefs.GetInt("bestScoreAppleEndless2"));
        Assert.Equal(210, SaveData.staUseGameData.money);
        Assert.Equal(1, SaveData.staUseGameData.premiumMoney);
        Assert.True(achiws.achiwmentsSingle[6] && achiws.achiwmentsSingle[7]);
        Assert.Equal(2, achiws.completed);
        Assert.Equal(200, achiws.achiwmentProgress[4]);
        // folder comes from the harness; the save file must exist there by the time the menu has
        // shown.
        Assert.True(File.Exists(Path.Combine(folder, "GameDataFile.data")));

        Text best = null;
        // The Menu scene's builder creates a text with EndlessShowScoreMenu id 2; after one frame
        // it shows the stored track 2 best of 200.
        SceneManager.RegisterScene("Menu", () => { best = MakeText("Best"); best.gameObject.AddComponent<EndlessShowScoreMenu>().id = 2; });
        SceneManager.LoadNow("Menu");
        Engine.Frame();
        Assert.Equal("200", best.text);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void PickupLightsOneStarAndLastThresholdFillsBarYellow()
    {
        // Thresholds are 10, 20 and 30, and the player is never involved.
        ScoreCountEndless score = Score(10, 20, 30);
        Engine.Frame();
        // 25 is past two thresholds, yet only the first star lights, so a single pickup lights at
        // most one star.
        score.AddAppleEndless(25);
        Assert.Equal(new[] { true, false, false }, score.starsObj.Select(s => s.activeSelf));
        // 35 is past all three thresholds, yet only the second star comes on. The text drops to
        // the bare score, and the bar is full and yellow.
        score.AddAppleEndless(10);
        Assert.Equal(new[] { true, true, false }, score.starsObj.Select(s => s.activeSelf));
        Assert.Equal("35", score.txtAppleScore.text);
        Assert.Equal(1f, score.imgScoreProgressBar.fillAmount);
        Assert.Equal(Color.yellow, score.imgScoreProgressBar.color);
        // One more point lights the third star, the one the previous pickup left off.
        score.AddAppleEndless(1);
        Assert.True(score.starsObj[2].activeSelf);
        Assert.Equal("36", score.txtAppleScore.text);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void LowerScoreLeavesBestButCountsAndPays()
    {
        // Track 3 has a best of 300, and stats[10] is also 300; a run of 50 must leave both
        // unchanged.
        PlayerPrefs.SetInt("bestScoreAppleEndless3", 300);
        SaveData.staUseGameData.achiws.stats[10] = 300;
        ScoreCountEndless score = Score(100, 200, 300);
        endEndlessUI end = EndMenu(3, score);
        Engine.Frame();
        score.AddAppleEndless(50);
        // Activating the menu and running one frame does the end-of-run work that the assertions
        // below check.
        end.gameObject.SetActive(true);
        Engine.Frame();
        Assert.Equal(300, PlayerPrefs.GetInt("bestScoreAppleEndless3"));
        // stats[10] keeps 300 while stats[17] takes 50; money still gains the 50 points, and
        // achiwmentsSingle[6] stays false.
        Assert.Equal(new[] { 300, 50 }, new[] { SaveData.staUseGameData.achiws.stats[10], SaveData.staUseGameData.achiws.stats[17] });
        Assert.Equal(50, SaveData.staUseGameData.money);
        Assert.False(SaveData.staUseGameData.achiws.achiwmentsSingle[6]);
        Assert.Equal("50", end.scoreText.text);
        Assert.Empty(Engine.errors);
    }
}
