// The menu's extras: the options panel, the wardrobe shop and the button to the trophy room, and
// the trophy room scene itself (build index 2). Sliders, dropdowns and toggles are set with the
// host's `set <name> <value>`, which then calls the handler the scene wires for that name here.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

static partial class Scenes
{
    /// <summary>The value-changed handler of each slider, dropdown and toggle, by object name.</summary>
    public static readonly Dictionary<string, Action<float>> onSet = new Dictionary<string, Action<float>>();

    static T Control<T>(string name, GameObject parent, Action<float> changed) where T : Selectable
    {
        onSet[name] = changed;
        return Add<T>(name, parent);
    }

    static Sprite[] Blank(int n) { return Enumerable.Range(0, n).Select(i => new Sprite()).ToArray(); }

    static void BuildExtras(MainMenuControls m)
    {
        // Options: volumes in mixer decibels, resolution, language, window mode and low graphics.
        OptionsPC pc = m.REALoptionsMenu.AddComponent<OptionsPC>();
        pc.soundMixer = new AudioMixer();
        pc.musicMixer = new AudioMixer();
        pc.soundSli = Control<Slider>("SoundVolume", m.REALoptionsMenu, pc.SetSoundEffect);
        pc.musicSli = Control<Slider>("MusicVolume", m.REALoptionsMenu, pc.SetMusicEffect);
        pc.resolDrop = Control<Dropdown>("Resolution", m.REALoptionsMenu, v => pc.ChangeResolution((int)v));
        pc.resolDrop.gameObject.AddComponent<ResDropList>();
        pc.langDrop = Control<Dropdown>("Language", m.REALoptionsMenu, v => pc.ChangeLang((int)v));
        pc.langDrop.AddOptions(new List<string> { "English", "Polski", "Русский" });
        pc.windowTog = Control<Toggle>("Windowed", m.REALoptionsMenu, v => pc.WindowMode(v != 0));
        pc.lowGraphicsTog = Control<Toggle>("LowGraphics", m.REALoptionsMenu, v => pc.LowGraphicsQuality(v != 0));

        // Wardrobe: the shop sits on a root object, so that its Start (which shows the raw name keys
        // in the menu scene) has run before the Wardrobe button asks for the translated names.
        GameObject shop = Obj("Shop");
        Customizable_Character ch = shop.AddComponent<Customizable_Character>();
        ch.hatRenderers = new[] { Add<SpriteRenderer>("Hat", shop), Add<SpriteRenderer>("HatBack", shop) };
        ch.shirtRenderer = Add<SpriteRenderer>("Shirt", shop);
        ch.rightSleve = Add<SpriteRenderer>("RightSleeve", shop);
        ch.leftSleve = Add<SpriteRenderer>("LeftSleeve", shop);
        ch.suitRenderers = new[] { "Torso", "LeftHand", "RightHand", "LeftLeg", "RightLeg" }.Select(n => Add<SpriteRenderer>(n, shop)).ToArray();
        GameObject panel = m.customizationMenu;
        Money money = shop.AddComponent<Money>();
        money.moneyBalanceTxt = Add<Text>("Coins", panel);
        money.premiumMoneyBalanceTxt = Add<Text>("GoldCoins", panel);
        money.audioSource = shop.AddComponent<AudioSource>();
        money.notEnoughSound = new AudioClip();
        CustomizationControll cc = shop.AddComponent<CustomizationControll>();
        cc.character = ch;
        cc.hats = Blank(3);
        cc.hatName = new[] { "hatnone", "hatcap", "hattop" };
        cc.shirts = Blank(2); cc.rightSleves = Blank(2); cc.leftSleves = Blank(2);
        cc.shirtName = new[] { "shirtnone", "shirtstriped" };
        cc.suits = Blank(10);
        cc.suitName = new[] { "suitnone", "suitastro" };
        cc.boughtHats = new List<int>(); cc.boughtShirts = new List<int>(); cc.boughtSuits = new List<int>();
        cc.price = new float[3];
        cc.audioSource = money.audioSource;
        cc.boughtAudioClip = new AudioClip();
        string[] kinds = { "Hat", "Shirt", "Suit" };
        Action<int>[] change = { cc.ChangeHat, cc.ChangeShirt, cc.ChangeSuit };
        UnityEngine.Events.UnityAction[] buy = { cc.BuyHatButton, cc.BuyShirtButton, cc.BuySuitButton };
        cc.namespaces = new Text[3];
        cc.buyOptions = new GameObject[3];
        cc.priceText = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            Action<int> step = change[i];
            cc.namespaces[i] = Add<Text>(kinds[i] + "Name", panel);
            Btn(kinds[i] + "Prev", panel, () => step(-1));
            Btn(kinds[i] + "Next", panel, () => step(1));
            cc.buyOptions[i] = Btn("Buy" + kinds[i], panel, buy[i]).gameObject;
            cc.priceText[i] = Add<Text>(kinds[i] + "Price", cc.buyOptions[i]).gameObject;
            cc.buyOptions[i].SetActive(false);
        }
        cc.acceptButton = Btn("Save", panel, cc.SaveChanges).gameObject;
        m.mainMenuFox.GetComponent<Button>().onClick.AddListener(cc.CustomizeTranslationOn);

        m.treasureRoomButton.AddComponent<Button>().onClick.AddListener(() => m.LoadSceneByIndex(2));
    }

    /// <summary>
    /// The trophy room: the squirrel walks right past two progress trophies, the stats corner and
    /// the trophies won; Back returns to the menu.
    /// </summary>
    public static void TreasureRoom()
    {
        Camera cam = Add<Camera>("Main Camera");
        cam.tag = "MainCamera";
        MenuCtrl menu = Add<MenuCtrl>("MenuCtrl");
        GameObject back = Btn("Back", null, () => menu.LoadScene("Menu")).gameObject;
        LevelText("Goal", "Walk right: trophies at x 4 and 8, stats at x 12, trophies won at x 16. Back: the menu.");

        BoxCollider2D floor = LevelBody<BoxCollider2D>("Floor", "Untagged", 10, -1);
        floor.size = new Vector2(40, 1);
        floor.gameObject.layer = LevelGroundLayer;
        GameObject player = LevelSquirrel().gameObject;
        player.AddComponent<ScalePlayerTreasureRoom>().vTempScale = new Vector3(0.5f, 0.5f, 1);

        // One panel shared by the progress trophies: apples collected (1) and wardrobe items bought (5).
        TreasureCanvasScript canvas = Add<TreasureCanvasScript>("TrophyPanel");
        canvas.achiwmentName = Add<Text>("Trophy", canvas.gameObject);
        canvas.achiwmentRank = Add<Text>("Rank", canvas.gameObject);
        canvas.score = Add<Text>("Score", canvas.gameObject);
        canvas.scoreToRank = new[] { "ToBronze", "ToSilver", "ToGold" }.Select(n => Add<Text>(n, canvas.gameObject)).ToArray();
        canvas.cup = Add<Image>("Cup", canvas.gameObject);
        canvas.gameObject.SetActive(false);
        int x = 4;
        foreach (var (id, key) in new[] { (1, "achapples"), (5, "achbought") })
        {
            GameObject cup = LevelBody<BoxCollider2D>("Cup" + id, "Untagged", x, 0, true).gameObject;
            cup.GetComponent<BoxCollider2D>().size = new Vector2(2, 2);
            ProgresAchiw progress = cup.AddComponent<ProgresAchiw>();
            progress.id = id;
            progress.progAchiwName = key;
            progress.cupRank = Blank(4);
            TreasureTrigger trigger = cup.AddComponent<TreasureTrigger>();
            trigger.canvas = canvas.gameObject;
            trigger.backButton = back;
            trigger.frame = LevelHidden("Frame", cup);
            x += 4;
        }

        StatCanvasScript stats = Add<StatCanvasScript>("Stats");
        stats.desc = Enumerable.Repeat("statnone", 19).ToArray();
        stats.desc[1] = stats.desc[2] = "statjblobs";
        stats.desc[5] = "statablobs";
        stats.desc[6] = "statlevels";
        stats.desc[7] = "statthree";
        stats.desc[12] = "statjumps";
        stats.desc[13] = "statdouble";
        stats.text = stats.desc.Select((d, i) => Add<Text>("Stat" + i, stats.gameObject)).ToArray();
        stats.gameObject.SetActive(false);
        TreasureTriggerStats zone = LevelBody<BoxCollider2D>("StatsCorner", "Untagged", 12, 0, true).gameObject.AddComponent<TreasureTriggerStats>();
        zone.GetComponent<BoxCollider2D>().size = new Vector2(2, 2);
        zone.statGameObject = stats.gameObject;
        zone.backButton = back;

        // Won trophies: a suit worn (0) and a second suit worn (1); each shows only once earned.
        TreasureTriggerTrophies shelf = LevelBody<BoxCollider2D>("TrophyShelf", "Untagged", 16, 0, true).gameObject.AddComponent<TreasureTriggerTrophies>();
        shelf.GetComponent<BoxCollider2D>().size = new Vector2(2, 2);
        shelf.backButton = back;
        LevelText("SuitTrophy", "Trophy: a suit worn", shelf.gameObject).gameObject.AddComponent<SingleTrophie>().achiwID = 0;
        LevelText("SuitsTrophy", "Trophy: another suit worn", shelf.gameObject).gameObject.AddComponent<SingleTrophie>().achiwID = 1;
    }
}
