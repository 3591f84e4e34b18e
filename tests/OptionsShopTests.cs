/*
 * Checks the options screens, translated and animated texts, the wardrobe shop, the trophy room
 * and Steam achievements, each test building its scene from components and then advancing Engine
 * frames. The static helpers make the shared pieces: blank sprites, renderers, Text labels driven
 * by a Translate key with format numbers, trigger boxes placed along the x axis, and a player body
 * that enters a trigger when moved to its x. Tests move the player between those positions to
 * enter and leave triggers, and read results from UI text, SaveData.staUseGameData, PlayerPrefs
 * and Steam stats.
 */
using System.Collections.Generic;
using System.Linq;
using Steamworks;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;

public class OptionsShopTests : EngineTest
{
    static Sprite[] Sprites(int n) { return Enumerable.Range(0, n).Select(i => new Sprite()).ToArray(); }
    static SpriteRenderer Renderer() { return Make<SpriteRenderer>(); }
    /// <summary>
    /// Builds a Text on a Translate with the given key and numbers; the numbers fill the
    /// placeholders of the translated string, so "{0} of {1}" with 2 and 5 gives "2 of 5".
    /// </summary>
    static Text Label(string key, params float[] numbers)
    {
        Translate t = Make<Translate>(key);
        t.localizationKey = key;
        t.numbers = numbers;
        return t.gameObject.AddComponent<Text>();
    }
    /// <summary>
    /// Places a trigger box for T at (x, 0) and returns its object; a test enters it by moving the
    /// player to the same x.
    /// </summary>
    static GameObject Trigger<T>(float x, out T script) where T : Component
    {
        script = Make<T>(typeof(T).Name);
        script.transform.position = new Vector3(x, 0, 0);
        script.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
        return script.gameObject;
    }
    /// <summary>
    /// The Player tag, body and collider let trigger scripts notice this object entering their
    /// boxes.
    /// </summary>
    static GameObject Player(float x)
    {
        Rigidbody2D body = Make<Rigidbody2D>("Player");
        body.gameObject.tag = "Player";
        body.gameObject.AddComponent<BoxCollider2D>();
        body.transform.position = new Vector3(x, 0, 0);
        return body.gameObject;
    }

    [Fact]
    public void OptionsReadAndSetMixersResolutionWindowGraphicsLanguageAndMobileToggles()
    {
        Language();
        AudioMixer sound = new AudioMixer(), music = new AudioMixer();
        // The mixers start at -10 and -20, which the sliders are expected to read on the first
        // frame.
        sound.SetFloat("SoundVol", -10); music.SetFloat("MusicVol", -20);
        Screen.SetResolution(1280, 720, true);
        OptionsPC pc = Make<OptionsPC>();
        pc.soundMixer = sound; pc.musicMixer = music;
        pc.soundSli = Make<Slider>(); pc.musicSli = Make<Slider>();
        pc.resolDrop = Make<Dropdown>(); pc.langDrop = Make<Dropdown>(); pc.windowTog = Make<Toggle>();
        GameObject list = Make<ResDropList>().gameObject;
        // Two labels share a key; one is hidden during the language change to show that it still
        // updates when it is shown again.
        Text title = Label("play"), hidden = Label("play");
        SaveData.staUseGameData.Options.language = 0;
        Engine.Frame();
        Assert.Equal(-10, pc.soundSli.value); Assert.Equal(-20, pc.musicSli.value);
        // The resolution list has two entries, and the 1280 x 720 set above is selected at index
        // 0.
        Assert.Equal(new[] { "1280 x 720", "1920 x 1080" }, pc.resolDrop.options.Select(o => o.text));
        Assert.Equal(0, pc.resolDrop.value);
        // Starting in fullscreen leaves the window toggle off.
        Assert.False(pc.windowTog.isOn);
        Assert.Same(list, ResDropList.instance);

        pc.SetSoundEffect(-3); pc.SetMusicEffect(-4);
        float v; sound.GetFloat("SoundVol", out v); Assert.Equal(-3, v); music.GetFloat("MusicVol", out v); Assert.Equal(-4, v);
        // Index 1 selects 1920 x 1080; window mode true turns fullscreen off.
        pc.ChangeResolution(1); pc.WindowMode(true);
        Assert.Equal(1920, Screen.width); Assert.False(Screen.fullScreen);
        pc.LowGraphicsQuality(true);
        hidden.gameObject.SetActive(false);
        pc.ChangeLang(1);
        Assert.True(SaveData.staUseGameData.Options.lowGrapQuality);
        Assert.Equal(1, SaveData.staUseGameData.Options.language);
        Assert.Equal("Graj", title.text);
        hidden.gameObject.SetActive(true);
        Assert.Equal("Graj", hidden.text);

        // On Android the mobile Options read the saved sound and music flags.
        Application.platform = RuntimePlatform.Android;
        SaveData.staUseGameData.Options.soundOn = false;
        Options mob = Make<Options>();
        mob.soundBtn = Make<Toggle>(); mob.musicBtn = Make<Toggle>();
        mob.soundOn = new AudioMixerSnapshot(); mob.soundOff = new AudioMixerSnapshot();
        mob.musicOn = new AudioMixerSnapshot(); mob.musicOff = new AudioMixerSnapshot();
        Engine.Frame();
        // Each toggle is on when its channel is off: sound saved as off gives an on sound toggle,
        // and music still on gives an off music toggle.
        Assert.True(mob.soundBtn.isOn); Assert.False(mob.musicBtn.isOn);
        // Turning the music toggle on applies the music-off snapshot and saves music as off;
        // turning the sound toggle off does the reverse for sound.
        mob.MusicOnOff(true);
        Assert.Same(mob.musicOff, AudioMixerSnapshot.current); Assert.False(SaveData.staUseGameData.Options.musicOn);
        mob.SoundOnOff(false);
        Assert.Same(mob.soundOn, AudioMixerSnapshot.current); Assert.True(SaveData.staUseGameData.Options.soundOn);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void TextsTranslateFormatBlinkShowPlatformAndType()
    {
        Language();
        TranslationManager.languageDictionary["pair"] = "{0} of {1}";
        Text apples = Label("apples", 3), pair = Label("pair", 2, 5);
        Text flash = Label("play");
        FlashingText flashing = flash.gameObject.AddComponent<FlashingText>();
        // Flashing starts with a blank " " and shows the translated word after one flashTime of
        // 0.1 s.
        flashing.flashTime = 0.1f; flashing.isFlashing = true;
        Text tap = MakeText(); tap.gameObject.AddComponent<TapTextPlatform>();
        TextAnimationColor typing;
        // The sign is a trigger whose text is coloured letter by letter once the player enters it;
        // the player starts at x 5, outside it.
        GameObject sign = Trigger(0, out typing);
        Text typed = sign.AddComponent<Text>();
        Translate key = sign.AddComponent<Translate>(); key.localizationKey = "title"; key.numbers = new float[0];
        typing.colorize = true; typing.oneColorNr = 6; typing.timeDelay = 0.1f;
        sign.AddComponent<TextTrigger>();
        GameObject player = Player(5);
        Engine.Frame();
        Assert.Equal(new[] { "Apples: 3", "2 of 5" }, new[] { apples.text, pair.text });
        Assert.Equal(" ", flash.text);
        Assert.Equal("Press any key", tap.text);
        Assert.Equal("Squirrel Platformer", typed.text);
        Engine.Seconds(0.1f);
        Assert.Equal("Play", flash.text);

        player.transform.position = Vector3.zero;
        Engine.Frame();
        // On entering, the first letter is wrapped in a colour tag; each timeDelay of 0.1 s wraps
        // one more letter in its own tag.
        Assert.Equal("<color=red>S</color>quirrel Platformer", typed.text);
        Engine.Seconds(0.1f);
        Assert.Equal("<color=red>S</color><color=red>q</color>uirrel Platformer", typed.text);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void WardrobeBrowsesBuysFlashesAndSavesOutfit()
    {
        Language();
        foreach (string k in new[] { "hat0", "hat1", "hat2", "shirt0", "shirt1", "suit0", "suit1" })
            TranslationManager.languageDictionary[k] = k.ToUpper();
        // 600 coins and 60 premium: enough for hat 1 at 500 but not for hat 2 at 550 afterwards,
        // while the suit at 50 premium leaves 10.
        SaveData.staUseGameData.money = 600; SaveData.staUseGameData.premiumMoney = 60;
        MainMenuControls menu = Make<MainMenuControls>("MainMenuControls");
        // Every public GameObject field of the menu gets a new object so the menu can switch
        // panels; only the customization menu starts active.
        foreach (var f in typeof(MainMenuControls).GetFields().Where(f => f.FieldType == typeof(GameObject)))
        {
            GameObject go = new GameObject(f.Name);
            go.SetActive(f.Name == "customizationMenu");
            f.SetValue(menu, go);
        }
        menu.background = new[] { new GameObject() };
        menu.landBgSprite = menu.landRibbonSprite = Sprites(1);
        menu.landBgRender = Make<Image>(); menu.ribbonRender = Make<Image>();
        menu.id = 3;

        GameObject w = new GameObject("Wardrobe");
        w.transform.SetParent(menu.customizationMenu.transform);
        Customizable_Character ch = w.AddComponent<Customizable_Character>();
        // There are two hat renderers, and ChangeHat(1) is expected to set its sprite on the
        // second one.
        ch.hatRenderers = new[] { Renderer(), Renderer() };
        ch.shirtRenderer = Renderer(); ch.rightSleve = Renderer(); ch.leftSleve = Renderer();
        // Five suit renderers over ten suit sprites; after buying suit 1 the first renderer is
        // expected to show sprite 5, the first of the second block of five.
        ch.suitRenderers = Enumerable.Range(0, 5).Select(i => Renderer()).ToArray();
        Money money = w.AddComponent<Money>();
        money.moneyBalanceTxt = MakeText(); money.premiumMoneyBalanceTxt = MakeText();
        money.audioSource = w.AddComponent<AudioSource>(); money.notEnoughSound = new AudioClip();
        CustomizationControll cc = w.AddComponent<CustomizationControll>();
        cc.hats = Sprites(3); cc.hatName = new[] { "hat0", "hat1", "hat2" };
        cc.shirts = Sprites(2); cc.rightSleves = Sprites(2); cc.leftSleves = Sprites(2); cc.shirtName = new[] { "shirt0", "shirt1" };
        cc.suits = Sprites(10); cc.suitName = new[] { "suit0", "suit1" };
        cc.namespaces = new[] { MakeText(), MakeText(), MakeText() };
        cc.buyOptions = new[] { new GameObject(), new GameObject(), new GameObject() };
        foreach (GameObject b in cc.buyOptions) b.SetActive(false);
        cc.priceText = new[] { MakeText().gameObject, MakeText().gameObject, MakeText().gameObject };
        cc.price = new float[3];
        cc.acceptButton = new GameObject();
        cc.audioSource = money.audioSource; cc.boughtAudioClip = new AudioClip();
        cc.boughtHats = new List<int>(); cc.boughtShirts = new List<int>(); cc.boughtSuits = new List<int>();
        Engine.Frame();
        // The bought lists start empty, yet after the first frame the profile owns hat 0.
        Assert.Equal(new[] { 0 }, SaveData.staUseGameData.boughtHats);
        Assert.Equal("600", money.moneyBalanceTxt.text);

        cc.ChangeHat(1);
        Assert.Same(cc.hats[1], ch.hatRenderers[1].sprite);
        Assert.Equal("HAT1", cc.namespaces[0].text);
        Assert.True(cc.buyOptions[0].activeSelf); Assert.False(cc.acceptButton.activeSelf);
        Assert.Equal("500", cc.priceText[0].GetComponent<Text>().text);
        // Buying hides the buy option, shows accept, takes 500 from 600 and plays the bought clip.
        cc.BuyHatButton();
        Assert.Equal("100", money.moneyBalanceTxt.text);
        Assert.False(cc.buyOptions[0].activeSelf); Assert.True(cc.acceptButton.activeSelf);
        Assert.Contains(cc.boughtAudioClip, money.audioSource.oneShots);
        cc.ChangeHat(1);
        Assert.Equal("550", cc.priceText[0].GetComponent<Text>().text);
        // With 100 left the 550 hat fails: the balance turns red and is white again after 0.5 s,
        // the not-enough sound plays and the money stays at 100.
        cc.BuyHatButton();
        Assert.Equal(Color.red, money.moneyBalanceTxt.color);
        Engine.Seconds(0.5f);
        Assert.Equal(Color.white, money.moneyBalanceTxt.color);
        Assert.Contains(money.notEnoughSound, money.audioSource.oneShots);
        Assert.Equal(100, SaveData.staUseGameData.money);

        // Going back to hat 1 makes the saved hat the bought one.
        cc.ChangeHat(-1);
        cc.ChangeSuit(1);
        Assert.Equal("50", cc.priceText[2].GetComponent<Text>().text);
        cc.BuySuitButton();
        Assert.Same(cc.suits[5], ch.suitRenderers[0].sprite);
        Assert.Equal("10", money.premiumMoneyBalanceTxt.text);
        // Buying the suit raises progress 5 to 2.
        Assert.Equal(2, SaveData.staUseGameData.achiws.achiwmentProgress[5]);
        // Saving writes the chosen hat and suit ids to PlayerPrefs, sets single achievement 0,
        // counts one completed achievement and returns the menu to id 0 with the play button
        // shown.
        cc.SaveChanges();
        Assert.Equal(1, PlayerPrefs.GetInt("hatID")); Assert.Equal(1, PlayerPrefs.GetInt("suitID"));
        Assert.True(SaveData.staUseGameData.achiws.achiwmentsSingle[0]);
        Assert.Equal(1, SaveData.staUseGameData.achiws.completed);
        Assert.Equal(0, menu.id);
        Assert.False(menu.customizationMenu.activeSelf); Assert.True(menu.playButt.activeSelf);

        // A blank profile reloaded from disk shows that the purchases and the premium balance were
        // saved too.
        SaveData.staUseGameData = new GameDataClass(6);
        SaveData.LoadLastProfile();
        Assert.Equal(new[] { 0, 1 }, SaveData.staUseGameData.boughtHats);
        Assert.Equal(new[] { 0, 1 }, SaveData.staUseGameData.boughtSuits);
        Assert.Equal(10, SaveData.staUseGameData.premiumMoney);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void TrophyRoomShowsRanksPanelStatsTrophiesAndZooms()
    {
        Language();
        TranslationManager.languageDictionary["kills"] = "Blobs";
        string[] desc = Enumerable.Range(0, 19).Select(i => "stat" + i).ToArray();
        foreach (string k in desc) TranslationManager.languageDictionary[k] = k.ToUpper();
        Achievements a = SaveData.staUseGameData.achiws;
        // Progress 150 on the counted achievement, stat 12 at 7, and single achievement 3 won.
        a.achiwmentProgress[0] = 150; a.stats[12] = 7; a.achiwmentsSingle[3] = true;
        Camera cam = Make<Camera>("Main Camera"); cam.gameObject.tag = "MainCamera";

        TreasureCanvasScript panel = Make<TreasureCanvasScript>();
        panel.achiwmentName = MakeText(); panel.achiwmentRank = MakeText(); panel.score = MakeText();
        panel.scoreToRank = new[] { MakeText(), MakeText(), MakeText() };
        panel.cup = Make<Image>();
        panel.gameObject.SetActive(false);
        ProgresAchiw counter;
        GameObject cup = Trigger(0, out counter);
        // The counter reads progress for "kills"; at 150 it reaches rank 2, shown as Silver with
        // the third cup sprite.
        counter.progAchiwName = "kills"; counter.cupRank = Sprites(4);
        TreasureTrigger trigger = cup.AddComponent<TreasureTrigger>();
        trigger.canvas = panel.gameObject; trigger.frame = new GameObject(); trigger.backButton = new GameObject();

        StatCanvasScript stats = Make<StatCanvasScript>();
        stats.desc = desc;
        stats.text = desc.Select(d => MakeText()).ToArray();
        stats.gameObject.SetActive(false);
        TreasureTriggerStats statsZone;
        Trigger(10, out statsZone);
        statsZone.statGameObject = stats.gameObject; statsZone.backButton = trigger.backButton;
        TreasureTriggerTrophies trophiesZone;
        Trigger(20, out trophiesZone);
        trophiesZone.backButton = trigger.backButton;
        SingleTrophie won = Make<SingleTrophie>(), locked = Make<SingleTrophie>();
        // A trophy shows only if its single achievement is won: 3 is won, 4 is not.
        won.achiwID = 3; locked.achiwID = 4;
        // The player starts at x 40, away from every trigger, and the room's scale component makes
        // it half size.
        GameObject player = Player(40);
        ScalePlayerTreasureRoom scale = player.AddComponent<ScalePlayerTreasureRoom>();
        scale.vTempScale = new Vector3(0.5f, 0.5f, 1);
        Engine.Frame();
        Assert.Equal(2, counter.actualRank);
        Assert.True(won.gameObject.activeSelf); Assert.False(locked.gameObject.activeSelf);
        Assert.Equal(0.5f, player.transform.localScale.x);

        // Entering the cup trigger opens the panel and frame and hides the back button.
        player.transform.position = Vector3.zero;
        Engine.Frame();
        Assert.True(panel.gameObject.activeSelf); Assert.True(trigger.frame.activeSelf); Assert.False(trigger.backButton.activeSelf);
        Assert.Equal("Blobs", panel.achiwmentName.text);
        Assert.Equal("Silver", panel.achiwmentRank.text);
        // The score and each rank threshold are written as label, CRLF, number.
        Assert.Equal("Your score:\r\n150", panel.score.text);
        Assert.Equal("Gold:\r\n1000", panel.scoreToRank[2].text);
        Assert.Same(counter.cupRank[2], panel.cup.sprite);
        // After 2.1 s the camera has zoomed in to size 4; leaving brings it back to 5 within 0.3
        // s.
        Engine.Seconds(2.1f);
        Assert.Equal(4, cam.orthographicSize, 2);

        player.transform.position = new Vector3(40, 0, 0);
        Engine.Seconds(0.3f);
        Assert.False(panel.gameObject.activeSelf); Assert.True(trigger.backButton.activeSelf);
        Assert.Equal(5, cam.orthographicSize, 2);
        player.transform.position = new Vector3(10, 0, 0);
        // Two frames at the stats trigger fill each stat line with its translated description and
        // its value.
        Engine.Frames(2);
        Assert.Equal("STAT12\r\n7", stats.text[12].text);
        Assert.False(trigger.backButton.activeSelf);
        player.transform.position = new Vector3(40, 0, 0);
        Engine.Frame();
        Assert.False(stats.gameObject.activeSelf); Assert.True(trigger.backButton.activeSelf);
        player.transform.position = new Vector3(20, 0, 0);
        Engine.Frame();
        Assert.False(trigger.backButton.activeSelf);
        Assert.Empty(Engine.errors);
    }

    /// <summary>
    /// True only when Steam answers and reports the achievement as set.
    /// </summary>
    static bool Reported(string name) { bool done; return SteamUserStats.GetAchievement(name, out done) && done; }

    [Fact]
    public void RanksAndSinglesReachSteamWhileItRuns()
    {
        // Progress 2500 on rank achievement 4 is expected to report ranks 1 and 2 but not rank 3.
        SaveData.staUseGameData.achiws.achiwmentProgress[4] = 2500;
        // Steam counts as running only inside the try; the finally clears it so later tests start
        // without it.
        SteamManager.SetInitializedForTest(true);
        try
        {
            Achievments.SetRankAchievment(4);
            Achievments.SetSingleAchievment(7);
            Assert.True(Reported("PROGRESS_4_1")); Assert.True(Reported("PROGRESS_4_2")); Assert.False(Reported("PROGRESS_4_3"));
            Assert.True(Reported("SINGLE_7")); Assert.False(Reported("SINGLE_6"));
        }
        finally { SteamManager.SetInitializedForTest(false); }
    }
}
