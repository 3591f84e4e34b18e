/*
 * Drives the main menu and the menu-scene buttons through their public methods and simulated key
 * presses. Each check looks at which objects are shown, which id the menu reports and which object
 * the event system selects. MainMenu wires every field of a MainMenuControls to plain objects laid
 * out as the scene holds them. The first test walks that menu forward with its button methods and
 * back with Escape, one screen at a time. The second test builds a Menu scene from registered
 * callbacks, seeds PlayerPrefs with progress and scores, and follows a level button through
 * EmptyLoadScene into the level and back out.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : EngineTest
{
    /// <summary>
    /// Sets the object's own active flag last, so a child made active under an inactive parent
    /// still stays hidden until the parent is shown.
    /// </summary>
    static GameObject Obj(string name, bool active = true, GameObject parent = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        go.SetActive(active);
        return go;
    }

    /// <summary>A hidden menu table with its opening animation on a child.</summary>
    static GameObject Table(string name)
    {
        GameObject go = Obj(name, false);
        // The child is left active, so only the root's flag decides whether the table is visible.
        Obj("Table", true, go).AddComponent<Animation>();
        return go;
    }

    /// <summary>The main-menu object with its buttons shown and its panels hidden, as the scene holds them.</summary>
    internal static MainMenuControls MainMenu()
    {
        // An EventSystem has to exist before the menu wakes, because the selection checks read
        // EventSystem.current.
        Make<EventSystem>();
        MainMenuControls m = Make<MainMenuControls>("MainMenuControls");
        m.gameObject.AddComponent<AudioSource>();
        m.chooseLand = Table("ChooseLand");
        m.chooseLevel = new[] { Table("Levels0"), Table("Levels1") };
        m.background = new[] { Obj("Bg0"), Obj("Bg1") };
        // Each per-land array has two entries, matching the two level tables, so LandButton(1) is
        // the highest index the test can use.
        m.landBgSprite = new[] { new Sprite(), new Sprite() };
        m.landRibbonSprite = new[] { new Sprite(), new Sprite() };
        m.landBgRender = Make<Image>("BgRender");
        m.ribbonRender = Make<Image>("Ribbon");
        // playButt carries AddToEventSystem because it is expected to become the selection
        // whenever Escape returns to the main screen.
        m.playButt = Obj("Play"); m.playButt.AddComponent<AddToEventSystem>(); m.credButt = Obj("Credits"); m.optionsButt = Obj("Options");
        m.multiButt = Obj("Multi"); m.multiOnlineButt = Obj("Online"); m.exitButton = Obj("Exit");
        m.REALoptionsButton = Obj("OptionsButton"); m.treasureRoomButton = Obj("Treasure"); m.mainMenuFox = Obj("Fox");
        // Back is the credits panel's first child and carries AddToEventSystem; it is expected to
        // be selected each time the credits panel opens.
        m.creditsMenu = Obj("CreditsMenu", false); Obj("Back", true, m.creditsMenu).AddComponent<AddToEventSystem>(); m.exitPanel = Obj("ExitPanel", false);
        m.customizationMenu = Obj("Customization", false); m.REALoptionsMenu = Obj("OptionsMenu", false);
        m.multiPlayerMenu = Obj("MultiMenu", false); m.selectModeMenu = Obj("SelectMode", false);
        m.versusProgressSelectStartLvl = Obj("VsProgress", false); m.coopProgressSelectStartLvl = Obj("CoopProgress", false);
        m.versusSetlistEndlesMenu = Obj("VsSetlist", false); m.normalsetlistMenu = Obj("Setlist", false);
        m.normalprogressMenu = Obj("Progress", false);
        // Four hidden setlist lands; the test shows index 2 to act as an open setlist land at id
        // 11.
        m.setlistLevelsNormal = Enumerable.Range(0, 4).Select(i => Obj("SetlistLand" + i, false)).ToArray();
        m.landsSelectionButtonsNormal = Obj("SetlistLands", false);
        m.multiOnlineScript = Obj("Photon", false); m.multiOnlineRoomMenu = Obj("Rooms", false);
        m.multiOnlinePlayerMenu = Obj("Players", false); m.textConnStat = Obj("ConnStat", false);
        return m;
    }

    /// <summary>
    /// These nine objects are shown at id 0. Every submenu hides all of them, and stepping back to
    /// id 0 shows them again.
    /// </summary>
    static GameObject[] MainButtons(MainMenuControls m)
    {
        return new[] { m.playButt, m.credButt, m.optionsButt, m.multiButt, m.multiOnlineButt, m.exitButton, m.REALoptionsButton, m.treasureRoomButton, m.mainMenuFox };
    }

    /// <summary>
    /// Presses Escape and then runs one frame, after which the menu is expected to have stepped
    /// back one screen.
    /// </summary>
    static void Escape() { Press(KeyCode.Escape); Engine.Frame(); }

    [Fact]
    public void MainMenuScreensOpenAndEscapeStepsBack()
    {
        MainMenuControls m = MainMenu();
        // The first frame shows land 0's background and sprite and, as asserted, stores 1 under
        // the Level5 key.
        Engine.Frame();
        Assert.True(m.background[0].activeSelf);
        Assert.False(m.background[1].activeSelf);
        Assert.Same(m.landBgSprite[0], m.landBgRender.sprite);
        Assert.Equal(1, PlayerPrefs.GetInt("Level5"));

        // PlayButton sets single-player mode, moves to id 1 and swaps the main buttons for the
        // land table.
        m.PlayButton();
        Assert.Equal(1, m.id);
        Assert.True(SaveData.staUseGameData.singlePlayerMode);
        Assert.True(m.chooseLand.activeSelf);
        Assert.All(MainButtons(m), b => Assert.False(b.activeSelf));
        // Land index 1 selects entry 1 of both chooseLevel and background and is saved as
        // activeLand, so the index and the saved value agree.
        m.LandButton(1);
        Assert.Equal(2, m.id);
        Assert.True(m.chooseLevel[1].activeSelf);
        Assert.False(m.chooseLand.activeSelf);
        Assert.True(m.background[1].activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("activeLand"));
        // Escape undoes one step at a time: from id 2 back to 1 restores the land table, and from
        // id 1 back to 0 restores the main buttons.
        Escape();
        Assert.Equal(1, m.id);
        Assert.False(m.chooseLevel[1].activeSelf);
        Assert.True(m.chooseLand.activeSelf);
        Escape();
        Assert.Equal(0, m.id);
        Assert.False(m.chooseLand.activeSelf);
        Assert.All(MainButtons(m), b => Assert.True(b.activeSelf));

        // A panel opened a second time selects its button again, and the main menu its own.
        for (int i = 0; i < 2; i++)
        {
            m.CreditsButton();
            Assert.Same(m.creditsMenu.transform.GetChild(0).gameObject, EventSystem.current.currentSelectedGameObject);
            Escape();
            Assert.Same(m.playButt, EventSystem.current.currentSelectedGameObject);
        }

        // Each main screen, and Escape on the main menu itself (the exit panel).
        var screens = new (System.Action open, GameObject panel, int id)[]
        {
            (m.CreditsButton, m.creditsMenu, 12), (m.OptionsButtonVoid, m.REALoptionsMenu, 14),
            (m.CustomizeButton, m.customizationMenu, 3), (m.MultiPlayerButton, m.multiPlayerMenu, 4),
            (Escape, m.exitPanel, 13), (m.MultiOnlineButton, m.multiOnlineRoomMenu, 15),
        };
        // Each entry opens a screen from id 0 and checks its id and panel. Escape is itself an
        // entry because at id 0 it opens the exit panel (id 13). The online entry comes last and
        // is not closed, so the next block starts at id 15 with the rooms menu open.
        foreach (var s in screens)
        {
            s.open();
            Assert.Equal(s.id, m.id);
            Assert.True(s.panel.activeSelf);
            Assert.All(MainButtons(m), b => Assert.False(b.activeSelf));
            // The multiplayer menu (id 4) has a child screen: select mode is id 5, and Escape from
            // it returns to id 4 with the multiplayer menu shown rather than the main screen.
            if (s.id == 4) { m.SelectModeButton(); Assert.Equal(5, m.id); Escape(); Assert.Equal(4, m.id); Assert.True(m.multiPlayerMenu.activeSelf && !m.selectModeMenu.activeSelf); }
            if (s.id != 15) { Escape(); Assert.Equal(0, m.id); Assert.False(s.panel.activeSelf); Assert.All(MainButtons(m), b => Assert.True(b.activeSelf)); }
        }

        // Online: mode select and the mode-start and setlist menus step back to it, then to the rooms.
        Assert.True(SaveData.staUseGameData.networkMode);
        // With network mode set by the online button, select mode (id 5) is entered from the rooms
        // menu and hides it.
        m.SelectModeButton();
        Assert.Equal(5, m.id);
        Assert.False(m.multiOnlineRoomMenu.activeSelf);
        var starts = new (GameObject panel, int id)[] { (m.versusProgressSelectStartLvl, 6), (m.coopProgressSelectStartLvl, 7), (m.versusSetlistEndlesMenu, 8), (m.normalsetlistMenu, 9), (m.normalprogressMenu, 10) };
        foreach (var s in starts)
        {
            // Each start or setlist screen is opened by hand with setId rather than through a
            // button, so only the Escape path is checked: ids 6 to 10 all step back to select mode
            // at id 5.
            m.selectModeMenu.SetActive(false); s.panel.SetActive(true); m.setId(s.id);
            Escape();
            Assert.Equal(5, m.id);
            Assert.False(s.panel.activeSelf);
            Assert.True(m.selectModeMenu.activeSelf);
        }
        // Id 11 is a setlist land open inside the setlist menu. Escape hides that land, shows the
        // land selection buttons again and returns to id 9, not 5.
        m.setlistLevelsNormal[2].SetActive(true); m.setId(11);
        Escape();
        Assert.Equal(9, m.id);
        Assert.False(m.setlistLevelsNormal[2].activeSelf);
        Assert.True(m.landsSelectionButtonsNormal.activeSelf);
        // Back at id 5 in network mode, Escape goes to the rooms menu at id 15. One more Escape
        // leaves to id 0 and also hides multiOnlineScript.
        m.setId(5);
        Escape();
        Assert.Equal(15, m.id);
        Assert.True(m.multiOnlineRoomMenu.activeSelf);
        Escape();
        Assert.Equal(0, m.id);
        Assert.False(m.multiOnlineRoomMenu.activeSelf);
        Assert.False(m.multiOnlineScript.activeSelf);
        Assert.All(MainButtons(m), b => Assert.True(b.activeSelf));
        Assert.Empty(Engine.errors);
    }

    /// <summary>
    /// Builds the Menu scene through a registered callback so its objects wake as part of a loaded
    /// scene. It then checks what the land, level and endless buttons show for the progress seeded
    /// into PlayerPrefs.
    /// </summary>
    [Fact]
    public void MenuButtonsShowScoresAndLoadLevelsThroughEmptyLoadScene()
    {
        // Level15 and Level7 are the keys that make those buttons interactable below. The LevelScr
        // keys hold per-level scores, LevelStars7 holds level 7's stars, and
        // bestScoreAppleEndless2 holds the score read by the id 2 display.
        PlayerPrefs.SetInt("Level15", 1);
        PlayerPrefs.SetInt("LevelScr15", 30);
        PlayerPrefs.SetInt("LevelScr24", 12);
        PlayerPrefs.SetInt("LevelScr25", 99);
        PlayerPrefs.SetInt("Level7", 1);
        PlayerPrefs.SetInt("LevelStars7", 2);
        PlayerPrefs.SetInt("bestScoreAppleEndless2", 345);
        LandButton land = null, lockedLand = null;
        LevelButton level = null, locked = null, endless = null;
        EndlessShowScoreMenu best = null;
        GameObject first = null, pause = null;
        // Each level button gets the Button and Image its script reads plus a star text;
        // nrScenyLevelu picks the PlayerPrefs keys it uses, as the Level7 and LevelStars7 checks
        // show.
        LevelButton Level(int scene) { LevelButton b = Make<LevelButton>("Level" + scene); b.gameObject.AddComponent<Button>(); b.gameObject.AddComponent<Image>(); b.nrScenyLevelu = scene; b.scoreStarText = MakeText("Stars", b.gameObject); return b; }
        // Land buttons start non-interactable, with score text and cherry hidden, so anything
        // shown after the first frame was turned on by LandButton.
        LandButton Land(int scene)
        {
            LandButton b = Make<LandButton>("Land" + scene); b.gameObject.AddComponent<Button>().interactable = false; b.gameObject.AddComponent<Image>();
            b.nrScenyLevelu = scene; b.landMaxScore = 300; b.imgNrLandu = Make<Image>("Nr", b.gameObject);
            b.ScoreText = MakeText("Score", b.gameObject); b.ScoreText.gameObject.SetActive(false);
            b.imgCherry = new GameObject("Cherry"); b.imgCherry.SetActive(false);
            return b;
        }
        SceneManager.RegisterScene("Menu", () =>
        {
            Make<MenuCtrl>();
            Make<AudioSource>("MainMenuControls");
            Make<EventSystem>();
            // PlayButton is expected to become the first selection; the PowrotDoGry object also
            // holds AddToEventSystem but starts inactive.
            first = Make<AddToEventSystem>("PlayButton").gameObject;
            pause = new GameObject("PowrotDoGry"); pause.SetActive(false); pause.AddComponent<AddToEventSystem>();
            land = Land(15); lockedLand = Land(25);
            level = Level(7); locked = Level(8); endless = Level(50);
            best = Make<EndlessShowScoreMenu>(); best.gameObject.AddComponent<Text>(); best.id = 2;
        });
        // EmptyLoadScene holds only RestartLevelScene, which is expected to load the requested
        // scene after about a second.
        SceneManager.RegisterScene("EmptyLoadScene", () => Make<RestartLevelScene>());
        SceneManager.RegisterScene("Level7", () => Make<MenuCtrl>());
        // LoadNow runs the Menu callback, and the following frame lets the buttons read
        // PlayerPrefs.
        SceneManager.LoadNow("Menu");
        Engine.Frame();

        Assert.True(land.GetComponent<Button>().interactable);
        // 42 is LevelScr15 (30) plus LevelScr24 (12); LevelScr25's 99 is not part of land 15's
        // total out of landMaxScore 300.
        Assert.Equal("42 / 300", land.ScoreText.text);
        Assert.True(land.imgCherry.activeSelf);
        // Land 25 has no Level25 key, so it stays locked and its score stays hidden.
        Assert.False(lockedLand.GetComponent<Button>().interactable);
        Assert.False(lockedLand.ScoreText.gameObject.activeSelf);
        Assert.Equal("2/3", level.scoreStarText.text);
        Assert.True(level.GetComponent<Button>().interactable);
        // Level 8 has neither key, so it shows no stars and stays disabled, while endless scene 50
        // is interactable without any key.
        Assert.Equal("0/3", locked.scoreStarText.text);
        Assert.False(locked.GetComponent<Button>().interactable);
        Assert.True(endless.GetComponent<Button>().interactable);
        // best has id 2, so it shows bestScoreAppleEndless2.
        Assert.Equal("345", best.GetComponent<Text>().text);
        Assert.Same(first, EventSystem.current.currentSelectedGameObject);
        // Activating a second AddToEventSystem object moves the selection to it, while
        // lastSelectEvent keeps the earlier PlayButton.
        pause.SetActive(true);
        Assert.Same(pause, EventSystem.current.currentSelectedGameObject);
        Assert.Same(first, AddToEventSystem.lastSelectEvent);

        // The level button first loads EmptyLoadScene; 1.1 s later that scene's RestartLevelScene
        // has moved on to Level7.
        level.LoadLevelButton();
        Engine.Frame();
        Assert.Equal("EmptyLoadScene", SceneManager.GetActiveScene().name);
        Engine.Seconds(1.1f);
        Assert.Equal("Level7", SceneManager.GetActiveScene().name);
        Press(KeyCode.Escape);
        Engine.Frame();
        Assert.Equal("Level6", SceneManager.GetActiveScene().name);
        SceneManager.LoadNow("Menu");
        Engine.Frame();
        // Escape in the Menu scene requests that the application quit.
        Press(KeyCode.Escape);
        Assert.True(Application.quitRequested);
        Assert.Empty(Engine.errors);
    }
}
