// The first level (build index 5), reached from the menu's level button through EmptyLoadScene:
// a floor on the ground layer, the squirrel, apples and a gold apple, a patrolling blob, the end
// sign, the intro panel, the pause menu and the end panel with its stars. Art is left blank.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

static partial class Scenes
{
    /// <summary>
    /// Used twice, as the floor's layer and, shifted, as the squirrel's ground mask (1 &lt;&lt; 8 =
    /// 256). Both must name the same layer, or the grounder never finds the floor.
    /// </summary>
    const int LevelGroundLayer = 8;

    /// <summary>
    /// The object is inactive from the start, and it is parented first when a parent is given.
    /// Objects made with this stay hidden until the scripts that hold them turn them on.
    /// </summary>
    static GameObject LevelHidden(string name, GameObject parent = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        go.SetActive(false);
        return go;
    }

    static Button LevelClick(string name, GameObject parent, UnityEngine.Events.UnityAction action)
    {
        Button b = Add<Button>(name, parent);
        b.onClick.AddListener(action);
        return b;
    }

    static Text LevelText(string name, string text, GameObject parent = null)
    {
        Text t = Add<Text>(name, parent);
        t.text = text;
        return t;
    }

    /// <summary>
    /// Bodies are made with no parent, so the position set here is their world position, and z is
    /// always 0.
    /// </summary>
    static T LevelBody<T>(string name, string tag, float x, float y, bool trigger = false) where T : Collider2D
    {
        T c = Add<T>(name);
        c.tag = tag;
        c.isTrigger = trigger;
        c.transform.position = new Vector3(x, y, 0);
        return c;
    }

    // The squirrel: runs at 5, jumps at 8 and again at 6, grounded on a floor whose top is at -0.5.
    static PlayerManager LevelSquirrel()
    {
        GameObject player = LevelBody<BoxCollider2D>("Squirrel", "Player", 0, 0).gameObject;
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Animator>();
        player.AddComponent<AudioSource>();
        PlayerManager squirrel = player.AddComponent<PlayerManager>();
        // LevelGravity looks up the Rigidbody2D added above on every physics step, so that
        // component must stay on this object.
        player.AddComponent<LevelGravity>();
        squirrel.speedX = 5;
        squirrel.jumSpeedY = 8;
        squirrel.jumTwoSpeedY = 6;
        squirrel.grounder = new GameObject("Grounder").transform;
        squirrel.grounder.SetParent(player.transform);
        // LevelGravity holds the body at y 0, so this offset puts the grounder's centre at world y
        // -0.5, on the floor's top, with the 0.1 radius reaching into the floor.
        squirrel.grounder.localPosition = new Vector3(0, -0.5f, 0);
        squirrel.radius = 0.1f;
        squirrel.ground = 1 << LevelGroundLayer;
        return squirrel;
    }

    static void LevelApple(float x, float y, bool gold = false)
    {
        // Apples are trigger circles, so the squirrel passes through them rather than standing on
        // them. Both kinds get the same collider, renderer and particles.
        ApplePoint apple = LevelBody<CircleCollider2D>(gold ? "GoldApple" : "Apple", "Untagged", x, y, true).gameObject.AddComponent<ApplePoint>();
        apple.gameObject.AddComponent<SpriteRenderer>();
        apple.gameObject.AddComponent<ParticleSystem>();
        apple.goldApple = gold;
        // Only the gold apple gets the hidden GetPoint child, its GoldText renderer and the four
        // goldTexts sprites. Plain apples leave those fields unset.
        if (!gold) return;
        apple.getPoint = LevelHidden("GetPoint", apple.gameObject);
        apple.goldTextHolder = Add<SpriteRenderer>("GoldText", apple.getPoint);
        apple.goldTexts = new[] { new Sprite(), new Sprite(), new Sprite(), new Sprite() };
    }

    public static void Level()
    {
        Add<EventSystem>("EventSystem");
        Add<AudioSource>("Sound", new GameObject("Clouds"));

        GameObject scripts = new GameObject("Scripts");
        scripts.AddComponent<AudioSource>();
        ScoreCount score = scripts.AddComponent<ScoreCount>();
        // These maxima match what the scene places below: three plain apples and one gold apple.
        score.MaxLvlScoreApple = 3;
        score.MaxLvlScoreGoldApple = 1;
        score.txtAppleScore = Add<Text>("Apples");
        score.txtGoldAppleScore = Add<Text>("GoldApples");
        LevelTimer timer = scripts.AddComponent<LevelTimer>();
        timer.timerText = Add<Text>("Time");

        // Centred at (45, -1) with size 110 by 1, the floor spans x -10 to 100 and y -1.5 to -0.5,
        // so the sign at x 55 stands over it.
        BoxCollider2D floor = LevelBody<BoxCollider2D>("Floor", "Untagged", 45, -1);
        floor.size = new Vector2(110, 1);
        floor.gameObject.layer = LevelGroundLayer;

        PlayerManager squirrel = LevelSquirrel();
        GameObject player = squirrel.gameObject;
        squirrel.boom = LevelHidden("Boom");
        squirrel.Blob = LevelHidden("Blob");
        squirrel.BlobText = LevelText("BlobText", "The squirrel is lost. Replay or Menu.").gameObject;
        // LevelText leaves its object active, so the text is hidden here. Its Replay and Menu
        // buttons are added to it further down.
        squirrel.BlobText.SetActive(false);
        Add<CameraFollow>("Main Camera").cel = player;

        LevelApple(8, 0);
        LevelApple(16, 0);
        LevelApple(24, 2.5f);
        LevelApple(37, 4, gold: true);

        // A blob walking 36 +-2, deadly to touch (GROUND): jump over it.
        BlobWalk blob = LevelBody<BoxCollider2D>("Blob", "GROUND", 36, 0).gameObject.AddComponent<BlobWalk>();
        blob.gameObject.AddComponent<Rigidbody2D>();
        blob.krokiPrawo = 2;
        blob.krokiLewo = 2;

        // The sign's EndLevelUI is assigned only at the end of this method, once the panel has all
        // its parts.
        EndLevelSign sign = LevelBody<BoxCollider2D>("Sign", "SIGNLVL", 55, 0).gameObject.AddComponent<EndLevelSign>();

        GameObject intro = new GameObject("Intro");
        intro.AddComponent<LevelInfo>();
        Label("PressAnyKey", "pressany", intro);
        LevelText("Goal", "Jump twice at x 22 for the high apple and at x 32 over the blob to the gold apple; the sign is at x 55.", intro);
        score.infoUItxtAppleScore = Add<Text>("InfoApples", intro);
        score.infoUItxtGoldAppleScore = Add<Text>("InfoGoldApples", intro);

        UIMenuCTRL menu = Add<UIMenuCTRL>("GAMECTRL");
        menu.GamePanel = LevelHidden("GamePanel");
        // The pause panel, the lost text and the end panel each get their own Replay and Menu
        // buttons calling the same two handlers, so the scene holds three buttons of each of those
        // names.
        menu.btnResume = LevelClick("Resume", menu.GamePanel, menu.PauseMenuOff).gameObject;
        menu.btnResume.AddComponent<AddToEventSystem>();
        LevelClick("Replay", menu.GamePanel, menu.ReplayLevel);
        LevelClick("Menu", menu.GamePanel, () => menu.LoadScene("Menu"));
        LevelClick("Replay", squirrel.BlobText, menu.ReplayLevel);
        LevelClick("Menu", squirrel.BlobText, () => menu.LoadScene("Menu"));
        menu.OptionsPanel = LevelHidden("Options");
        menu.MobileUI = LevelHidden("MobileUI");

        GameObject panel = LevelHidden("EndPanel");
        EndLevelUI end = panel.AddComponent<EndLevelUI>();
        LevelText("Done", "Level complete!", panel);
        end.appleScoreTxt = Add<Text>("AppleScore", panel);
        end.goldAppleScoreTxt = Add<Text>("GoldScore", panel);
        end.timeScoreTxt = Add<Text>("TimeScore", panel);
        end.recordMMssSS = 2000;
        // Three stars, all built inactive. Star i takes the i-th label, so Star1 is all apples,
        // Star2 the gold apple and Star3 the time.
        end.stars = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            end.stars[i] = LevelText("Star" + (i + 1), new[] { "* all apples", "* gold apple", "* time under 0:20" }[i], panel).gameObject;
            end.stars[i].SetActive(false);
        }
        // This Pause button is made at the root rather than on a panel; it calls PauseMenuOn and
        // is handed to the end panel as btnHome.
        end.btnHome = LevelClick("Pause", null, menu.PauseMenuOn).gameObject;
        end.cherry = score.txtAppleScore.gameObject;
        end.cherryGold = score.txtGoldAppleScore.gameObject;
        end.timer = timer.timerText.gameObject;
        end.cutSceneCtrl = LevelHidden("CutScene");
        LevelClick("Next", panel, end.LoadNextLvl);
        LevelClick("Replay", panel, menu.ReplayLevel);
        LevelClick("Menu", panel, () => menu.LoadScene("Menu"));
        sign.EndLevelUI = panel;
    }

    /// <summary>
    /// The engine's gravity and floor, which the physics stand-in leaves out: the body falls by
    /// 9.81 times its gravity scale and rests on the floor's top.
    /// </summary>
    class LevelGravity : MonoBehaviour
    {
        /// <summary>
        /// Runs each physics step. Vertical speed drops by 9.81 times gravityScale per second, so
        /// with a scale of 1, a take-off speed of 8 reaches zero after about 0.82 s.
        /// </summary>
        void FixedUpdate()
        {
            Rigidbody2D rb = GetComponent<Rigidbody2D>();
            if (rb.bodyType != RigidbodyType2D.Dynamic) return;
            Vector2 v = rb.velocity;
            v.y -= 9.81f * rb.gravityScale * Time.fixedDeltaTime;
            // The test looks one step ahead: if the body would reach y 0 or below, vertical speed
            // is zeroed and y is snapped to 0. It checks height only, so the body rests at y 0 at
            // any x, on or off the floor collider.
            if (transform.position.y + v.y * Time.fixedDeltaTime <= 0)
            {
                v.y = 0;
                transform.position = new Vector3(transform.position.x, 0, transform.position.z);
            }
            rb.velocity = v;
        }
    }
}
