using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LocalMultiTests : EngineTest
{
    static GameObject Go(string name, bool active = true) { GameObject g = new GameObject(name); g.SetActive(active); return g; }
    static GameObject[] Gos(int n, bool active = false) { return Enumerable.Range(0, n).Select(i => Go("G" + i, active)).ToArray(); }

    static void Players(params int[] on)
    {
        for (int i = 0; i < 4; i++) SaveData.staUseGameData.playerData[i].isPlayerOn = on.Contains(i + 1);
        SaveData.staUseGameData.countPlayer = on.Length;
    }

    /// <summary>A local player of slot nr, off until the start enables it.</summary>
    static PlayerManagerMulti1 Player(int nr, Vector3 pos)
    {
        PlayerManagerMulti1 p = Make<PlayerManagerMulti1>("Player" + nr);
        p.tag = "Player" + nr;
        p.enabled = false;
        p.playerNr = nr;
        p.speedX = 5;
        p.transform.position = pos;
        p.gameObject.AddComponent<Animator>();
        p.gameObject.AddComponent<Rigidbody2D>();
        p.gameObject.AddComponent<AudioSource>();
        p.gameObject.AddComponent<BoxCollider2D>();
        p.grounder = p.transform;
        p.boom = Go("Boom");
        p.playerNickCanvas = Go("Nick");
        p.timerText = MakeText();
        p.timerTextWynik = MakeText();
        return p;
    }

    static Text[] Texts(int n) { return Enumerable.Range(0, n).Select(i => MakeText("T" + i)).ToArray(); }

    static void World()
    {
        Make<Camera>("Main Camera").tag = "MainCamera";
        Make<AudioSource>("Sound", Go("Clouds"));
    }

    [Fact]
    public void EndlessRoundRanksByApplesAndCoopKeepsRecord()
    {
        foreach (bool coop in new[] { false, true })
        {
            Engine.Reset();
            SaveData.staUseGameData = new GameDataClass(6);
            if (coop) Players(1, 2); else Players(1, 2, 3);
            SaveData.staUseGameData.starToWin = 5;
            SaveData.staUseGameData.playerData[1].multPoinsStar = 3;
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
            GameObject endUI = Go("End", false);
            EndMultiEndlessRunUI endRun = endUI.AddComponent<EndMultiEndlessRunUI>();
            endRun.scriptScore = score; endRun.scoreText = MakeText(); endRun.playerWinTxt = MakeText();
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

            StartEndlessMulti start = Make<StartEndlessMulti>("Start");
            start.endMultiCoop = coop;
            start.levelInfUI = Go("Info"); start.timerStartGame = MakeText(); start.redFlare = Go("Flare", false);
            start.playerStarEndUI = Gos(4); start.playerOnOffPanel = Gos(4); start.playerStatUi = Gos(4, true);
            start.playerScens = Gos(4, true);
            start.playerScript = new PlayerManagerMulti1[4];
            start.toxicWaveScript = new ToxicWave[4];
            for (int i = 0; i < 4; i++)
            {
                Make<Camera>("Cam", start.playerScens[i]);
                PlayerManagerMulti1 p = start.playerScript[i] = Player(i + 1, new Vector3(0, 10 * i, 0));
                p.scriptManagerRun = run; p.scriptManagerCoop = coopManager;
                ToxicWave w = start.toxicWaveScript[i] = Make<ToxicWave>("Wave");
                w.enabled = false; w.tag = "WAVE"; w.speedWave = 10; w.endMenu = Go("Menu", false);
                w.rbPlayer = p.GetComponent<Rigidbody2D>(); w.gameObject.AddComponent<BoxCollider2D>();
                w.transform.position = new Vector3(-4, 10 * i, 0);
            }
            Engine.Frame();
            if (!coop)
            {
                Assert.Equal(new Rect(0, 0, 1, 1), start.playerScens[1].GetComponentInChildren<Camera>().rect);
                Assert.True(start.playerStarEndUI[2].activeSelf && !start.playerStarEndUI[3].activeSelf);
                Assert.True(start.playerOnOffPanel[3].activeSelf && !start.toxicWaveScript[3].gameObject.activeSelf);
            }
            else Assert.Equal(new Rect(0, 0, 1, 0.5f), start.playerScens[1].GetComponentInChildren<Camera>().rect);

            score.AddAppleEndless(2, 1);
            score.AddAppleEndless(5, 2);
            Press(KeyCode.Space);
            Engine.Seconds(3.4f);
            Assert.Equal("GO", start.timerStartGame.text);
            Assert.False(SaveData.staUseGameData.multiPlayerEndLevel);
            Engine.Seconds(1f);
            Assert.True(SaveData.staUseGameData.multiPlayerEndLevel);
            Assert.True(GameObject.Find("Clouds").GetComponentInChildren<AudioSource>().mute);
            Assert.True(endUI.activeSelf);
            if (coop)
            {
                Assert.Equal("x7", coopManager.scoreTextAll.text);
                Assert.Equal(new[] { true, false, false }, coopManager.starsSummary.Select(s => s.activeSelf));
                Assert.Equal(7, SaveData.staUseGameData.multiCoopRecord);
                Assert.True(coopManager.newScoreGO.activeSelf);
            }
            else
            {
                Assert.Equal(new[] { 1, 5, 0 }, SaveData.staUseGameData.playerData.Take(3).Select(p => p.multPoinsStar));
                Assert.True(run.starObjP2[1].activeSelf && run.starObjP1[0].activeSelf && !run.starObjP1[1].activeSelf);
                Assert.True(SaveData.staUseGameData.multiPlayerEnd1Game);
                Assert.Equal("P2 WIN", endRun.playerWinTxt.text);
                Assert.Equal("5", endRun.scoreText.text);
            }
            Assert.Empty(Engine.errors);
        }
    }
}
