/*
 * Tests enemies, hazards, cut scenes, platform-dependent objects and scenery through the engine
 * harness. Bodies are kinematic and placed by the test. Touch first moves a body away and then
 * onto its target over two frames, so each call starts a new contact. Templates sit under an
 * inactive holder, and Scripts supplies the AudioSource whose oneShots list is checked for played
 * clips. Each fact advances simulated time in steps and, between them, asserts positions, animator
 * parameters, sounds, saved stats and whether objects were destroyed.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>J13 enemies and hazards, J14 cut scenes and platform texts, J15 scenery.</summary>
public class HazardTests : EngineTest
{
    /// <summary>
    /// Like the endless helper but with a y coordinate. The position is set after parenting, so it
    /// is a world position.
    /// </summary>
    static GameObject Obj(string name, float x = 0, float y = 0, string tag = "Untagged", GameObject parent = null)
    {
        GameObject go = new GameObject(name) { tag = tag };
        if (parent != null) go.transform.SetParent(parent.transform);
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>A body that touches by overlap and is moved only by the test.</summary>
    static Rigidbody2D Body(string tag, float x, float y = 0)
    {
        // The object is named after its tag, and the body is kinematic so only the test moves it.
        GameObject go = Obj(tag, x, y, tag);
        go.AddComponent<BoxCollider2D>();
        Rigidbody2D rb = go.AddComponent<Rigidbody2D>();
        rb.bodyType = RigidbodyType2D.Kinematic;
        return rb;
    }

    /// <summary>
    /// The frame at (-100, -100) ends any earlier overlap, so the frame on the target starts a
    /// fresh contact; the astro test's second stomp on the same spot depends on this.
    /// </summary>
    static void Touch(Rigidbody2D body, GameObject target)
    {
        body.transform.position = new Vector3(-100, -100, 0);
        Engine.Frame();
        body.transform.position = target.transform.position;
        Engine.Frame();
    }

    /// <summary>An inactive holder, so that its children stay prefabs that Instantiate copies.</summary>
    static GameObject Prefabs() { GameObject go = Obj("Prefabs"); go.SetActive(false); return go; }

    /// <summary>
    /// The shared AudioSource whose oneShots list the tests read to see which clips were played.
    /// </summary>
    static AudioSource Scripts() { return Obj("Scripts").AddComponent<AudioSource>(); }

    [Fact]
    public void WalkingBlobPatrolsAndDies()
    {
        // The blob starts at x = 5 and walks one step in each direction.
        GameObject blob = Obj("Blob", 5);
        Rigidbody2D rb = blob.AddComponent<Rigidbody2D>();
        BlobWalk walk = blob.AddComponent<BlobWalk>();
        walk.krokiPrawo = walk.krokiLewo = 1;
        blob.AddComponent<BoxCollider2D>();
        blob.AddComponent<SpriteRenderer>();
        ParticleSystem dust = Obj("Dust", 5, 0, parent: blob).AddComponent<ParticleSystem>();

        // By 1.2 s it faces left (scale x -1) with velocity -1, and 2.5 s later it faces right
        // again.
        Engine.Seconds(1.2f);
        Assert.Equal(-1, blob.transform.localScale.x);
        Assert.Equal(-1, rb.velocity.x);
        Engine.Seconds(2.5f);
        Assert.Equal(1, blob.transform.localScale.x);

        // After KillBlob and one frame the dust is playing and both the colliders and the sprite
        // are gone; the object itself is destroyed within two seconds.
        walk.KillBlob();
        Engine.Frame();
        Assert.True(dust.isPlaying);
        Assert.Empty(blob.GetComponents<BoxCollider2D>());
        Assert.Null(blob.GetComponent<SpriteRenderer>());
        Engine.Seconds(2);
        Assert.True(blob == null);
        Assert.Empty(Engine.errors);
    }

    /// <summary>
    /// Child 0 is the inactive ToxBall and child 1 is the KillSpot 0.5 above the blob; the tests
    /// read them by these indexes, so the order of creation matters. The spot shares the blob's
    /// Animator and needs countToKill stomps.
    /// </summary>
    static EnemieAstroFly AstroBlob(float x, int countToKill)
    {
        GameObject blob = Obj("AstroBlob", x);
        EnemieAstroFly fly = blob.AddComponent<EnemieAstroFly>();
        fly.speedY = 5;
        fly.flyDistY = 1;
        fly.timeAttackTemp = 0.5f;
        fly.hitSound = new AudioClip();
        fly.killSound = new AudioClip();
        blob.AddComponent<ParticleSystem>();
        blob.AddComponent<SpriteRenderer>();
        blob.AddComponent<BoxCollider2D>();
        Obj("ToxBall", x, 0, parent: blob).SetActive(false);
        BlobAstroKillSpot spot = Obj("KillSpot", x, 0.5f, parent: blob).AddComponent<BlobAstroKillSpot>();
        spot.gameObject.AddComponent<BoxCollider2D>();
        spot.countToKill = countToKill;
        spot.anim = blob.AddComponent<Animator>();
        return fly;
    }

    [Fact]
    public void FlyingBlobRisesWaitsSinksAndTakesItsStompsOrACrate()
    {
        AudioSource sound = Scripts();
        // fly needs two stomps and other needs three. other has no killSound, so the clip
        // registered under Sound/KillBlob is what plays when it dies.
        EnemieAstroFly fly = AstroBlob(0, 2), other = AstroBlob(20, 3);
        AudioClip blobSound = new AudioClip();
        Resources.Register("Sound/KillBlob", blobSound);
        other.killSound = null;
        GameObject toxic = fly.transform.GetChild(0).gameObject, spot = fly.transform.GetChild(1).gameObject;
        Rigidbody2D player = Body("Player", -10), crate = Body("STONECRATE", -20);

        // With speedY 5, flyDistY 1 and timeAttackTemp 0.5, the blob stays at y = 0 for 0.4 s, is
        // near y = 1 with the ToxBall shown at 1.0 s, and is back at 0 with the ball hidden at 1.7
        // s.
        Engine.Seconds(0.4f);
        Assert.Equal(0, fly.transform.position.y);
        Assert.False(toxic.activeSelf);
        Engine.Seconds(0.6f);
        Assert.InRange(fly.transform.position.y, 1, 1.1f);
        Assert.True(toxic.activeSelf);
        Engine.Seconds(0.7f);
        Assert.InRange(fly.transform.position.y, -0.1f, 0);
        Assert.False(toxic.activeSelf);

        // The first stomp sets Destroy, bounces the player upward and plays only hitSound, and the
        // blob survives.
        Touch(player, spot);
        Assert.True(fly.GetComponent<Animator>().GetBool("Destroy"));
        Assert.True(player.velocity.y > 0);
        Assert.Equal(new[] { fly.hitSound }, sound.oneShots);
        Assert.True(fly != null);
        // The second stomp reaches countToKill 2: killSound plays and the particles start.
        Touch(player, spot);
        Assert.Equal(fly.killSound, sound.oneShots.Last());
        Assert.True(fly.GetComponent<ParticleSystem>().isPlaying);
        // A STONECRATE kills other at once although its countToKill is 3, and the registered clip
        // plays.
        Touch(crate, other.transform.GetChild(1).gameObject);
        Assert.Equal(blobSound, sound.oneShots.Last());
        // stats[5] and achiwmentProgress[0] each count the two kills.
        Assert.Equal(2, SaveData.staUseGameData.achiws.stats[5]);
        Assert.Equal(2, SaveData.staUseGameData.achiws.achiwmentProgress[0]);
        // A dead blob falls more than 1 within 0.2 s, and both blobs are destroyed by 0.5 s.
        float y = fly.transform.position.y;
        Engine.Seconds(0.2f);
        Assert.True(fly.transform.position.y < y - 1);
        Engine.Seconds(0.3f);
        Assert.True(fly == null && other == null);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void WinterBlobWalksPausesThrowsSnowballsAndDies()
    {
        AudioSource sound = Scripts();
        AudioClip blobSound = new AudioClip();
        Resources.Register("Sound/KillBlob", blobSound);
        // The snowball template has a 0.1 radius collider and stays inactive under the holder.
        GameObject ball = Obj("SnowBall", parent: Prefabs());
        ball.AddComponent<Rigidbody2D>();
        ball.AddComponent<CircleCollider2D>().radius = 0.1f;
        ball.AddComponent<Animator>();
        ball.AddComponent<ToxicSnowBall>();
        // A GROUND wall 1 wide at x = -1.5; the blob walks back toward it, and the left-going ball
        // is the one later asserted to explode.
        Obj("Wall", -1.5f, 0, "GROUND").AddComponent<BoxCollider2D>().size = new Vector2(1, 10);
        GameObject blob = Obj("WinterBlob");
        blob.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        EnemieWinterJump jump = blob.AddComponent<EnemieWinterJump>();
        // The blob walks 1 before attacking; the ball forces are 100 across and 10 up.
        jump.walkDist = 1;
        jump.timeAttackTemp = 0.5f;
        jump.forceBallX = 100;
        jump.forceBallY = 10;
        jump.toxSnowBallObj = ball;
        jump.killSound = new AudioClip();
        Animator anim = blob.AddComponent<Animator>();
        SpriteRenderer sprite = blob.AddComponent<SpriteRenderer>();
        ParticleSystem dust = blob.AddComponent<ParticleSystem>();
        blob.AddComponent<BoxCollider2D>();
        // The kill spot is a child 0.6 above the blob.
        GameObject spot = Obj("KillSpot", 0, 0.6f, parent: blob);
        spot.AddComponent<BlobWinterKillSpot>();
        spot.AddComponent<BoxCollider2D>();
        Rigidbody2D player = Body("Player", 10);

        // After 1.1 s the blob has walked right to between 1 and 1.1, with flipX set and Walk at
        // 1.
        Engine.Seconds(1.1f);
        Assert.True(sprite.flipX);
        Assert.Equal(1, anim.GetInteger("Walk"));
        float x = blob.transform.position.x;
        Assert.InRange(x, 1, 1.1f);
        // BlobSnowAttack creates two balls; the assertions expect balls[0] to fly left and
        // balls[1] to fly right.
        jump.BlobSnowAttack();
        ToxicSnowBall[] balls = Object.FindObjectsOfType<ToxicSnowBall>();
        Assert.Equal(2, balls.Length);
        // During the next 0.4 s the blob holds still while the balls move more than 1.4 to either
        // side of it.
        Engine.Seconds(0.4f);
        Assert.Equal(x, blob.transform.position.x);
        Assert.True(balls[0].transform.position.x < x - 1.4f && balls[1].transform.position.x > x + 1.4f);
        // By 0.8 s Walk is 0 and the blob has moved back left. balls[0] has its collider disabled
        // with Boom set and is gone 0.2 s later, while balls[1] remains.
        Engine.Seconds(0.4f);
        Assert.Equal(0, anim.GetInteger("Walk"));
        Assert.True(blob.transform.position.x < x - 0.1f);
        Assert.False(balls[0].GetComponent<CircleCollider2D>().enabled);
        Assert.True(balls[0].GetComponent<Animator>().GetBool("Boom"));
        Engine.Seconds(0.2f);
        Assert.True(balls[0] == null && balls[1] != null);

        // Progress starts at 9 so the stomp brings it to 10, which is expected to unlock
        // PROGRESS_0_1 while the Steam stub reports itself initialised; the finally block turns
        // the stub off again even if an assertion fails.
        SaveData.staUseGameData.achiws.achiwmentProgress[0] = 9;
        SteamManager.SetInitializedForTest(true);
        try
        {
            Touch(player, spot);
            Assert.True(Steamworks.SteamUserStats.GetAchievement("PROGRESS_0_1", out bool got) && got);
        }
        finally { SteamManager.SetInitializedForTest(false); }
        Assert.Equal(10, SaveData.staUseGameData.achiws.achiwmentProgress[0]);
        Assert.Equal(1, SaveData.staUseGameData.achiws.stats[1]);
        Assert.True(player.velocity.y > 0);
        // The registered KillBlob clip plays first and the blob's own killSound second.
        Assert.Equal(new[] { blobSound, jump.killSound }, sound.oneShots);
        Assert.True(dust.isPlaying);
        // As with the astro blob, a dead winter blob falls more than 1 in 0.2 s and is destroyed
        // by 0.5 s.
        float y = blob.transform.position.y;
        Engine.Seconds(0.2f);
        Assert.True(blob.transform.position.y < y - 1);
        Engine.Seconds(0.3f);
        Assert.True(blob == null);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void AcidSwitchesOffPadBouncesAndMoonFireMoves()
    {
        Rigidbody2D player = Body("Player", -10);
        GameObject acid = Obj("Acid", 0);
        acid.AddComponent<BoxCollider2D>().isTrigger = true;
        Animator acidAnim = acid.AddComponent<Animator>();
        acid.AddComponent<AcidLockOff>();
        GameObject pad = Obj("Bounce", 5);
        pad.AddComponent<BoxCollider2D>();
        Animator padAnim = pad.AddComponent<Animator>();
        SpriteRenderer padSprite = pad.AddComponent<SpriteRenderer>();
        AudioSource padSound = pad.AddComponent<AudioSource>();
        // The pad's forceBounce is 12.
        pad.AddComponent<BounceCTRL>().forceBounce = 12;
        MoonFireMove fire = Obj("MoonFire", 0, 3).AddComponent<MoonFireMove>();
        fire.speedMove = 2;

        // Touching the trigger acid sets its Off parameter.
        Touch(player, acid);
        Assert.True(acidAnim.GetBool("Off"));
        // Landing with velocity (3, -2) replaces it with (0, 12): the sideways speed is cleared
        // and the upward speed is forceBounce.
        player.velocity = new Vector2(3, -2);
        Touch(player, pad);
        Assert.Equal(new Vector2(0, 12), player.velocity);
        Assert.True(padAnim.GetBool("isStepped") && padSound.isPlaying);
        // The pad's sortingOrder becomes -1, and stats[14] counts the bounce.
        Assert.Equal(-1, padSprite.sortingOrder);
        Assert.Equal(1, SaveData.staUseGameData.achiws.stats[14]);
        // Moving the player off and running one frame clears isStepped.
        player.transform.position = new Vector3(-10, 0, 0);
        Engine.Frame();
        Assert.False(padAnim.GetBool("isStepped"));

        // Five frames have run since the fire was created, two for each Touch and one above; its x
        // is 5 * 0.04, and its y stays at 3.
        Assert.InRange(fire.transform.position.x, 5 * 0.04f - 0.001f, 5 * 0.04f + 0.001f);
        Assert.Equal(3, fire.transform.position.y);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void IntroSkipsOnAKeyLastSceneStepsThroughPanelsAndPlatformObjectsFollowThePlatform()
    {
        GameObject mobileText = Obj("MobileText");
        mobileText.SetActive(false);
        // The desktop text is given the mobile text object, which starts inactive.
        NapisyWPierwszylLvlu text = Obj("DesktopText").AddComponent<NapisyWPierwszylLvlu>();
        text.napisMobile = mobileText;
        GameObject mobileOnly = Obj("MobileOnly"), desktopOnly = Obj("DesktopOnly");
        // onMobile marks the mobile-only object; the other one keeps the default.
        mobileOnly.AddComponent<OnOffObjPlatform>().onMobile = true;
        desktopOnly.AddComponent<OnOffObjPlatform>();
        CutSceneCtrl intro = Obj("Intro").AddComponent<CutSceneCtrl>();
        AudioSource introSound = intro.gameObject.AddComponent<AudioSource>();
        Animator introAnim = intro.gameObject.AddComponent<Animator>();

        // On the default platform the first frame destroys the mobile-only object, keeps the
        // desktop-only one and the desktop text, leaves the mobile text hidden and sets Intro.
        Engine.Frame();
        Assert.True(mobileOnly == null && desktopOnly.activeSelf);
        Assert.True(text.gameObject.activeSelf && !mobileText.activeSelf);
        Assert.True(introAnim.GetBool("Intro"));
        // One more frame passes without a key, and the intro is still there.
        Engine.Frame();
        Assert.True(intro != null);
        // Space sets OnScene and plays the intro sound, and the intro object is destroyed within
        // 1.2 s.
        Press(KeyCode.Space);
        Assert.True(introAnim.GetBool("OnScene") && introSound.isPlaying);
        Engine.Seconds(1.2f);
        Assert.True(intro == null);

        // On Android, with freshly built objects, the outcome reverses: the mobile-only object
        // stays, the desktop-only one is destroyed, the desktop text hides and the mobile text
        // shows.
        Application.platform = RuntimePlatform.Android;
        mobileOnly = Obj("MobileOnly");
        desktopOnly = Obj("DesktopOnly");
        mobileOnly.AddComponent<OnOffObjPlatform>().onMobile = true;
        desktopOnly.AddComponent<OnOffObjPlatform>();
        text = Obj("DesktopText").AddComponent<NapisyWPierwszylLvlu>();
        text.napisMobile = mobileText;
        // EmptyLoadScene's builder adds a RestartLevelScene, which moves on to Menu within 1.1 s.
        SceneManager.RegisterScene("EmptyLoadScene", () => Obj("Restart").AddComponent<RestartLevelScene>());
        // Only panel 0 is shown at first, and the last cut scene sets OffScene and plays its sound
        // on its first frame.
        GameObject[] panels = { Obj("Panel0"), Obj("Panel1"), Obj("Panel2") };
        panels[1].SetActive(false);
        panels[2].SetActive(false);
        CutSceneCtrl last = Obj("Last").AddComponent<CutSceneCtrl>();
        last.lastScene = true;
        last.canvasComics = panels;
        AudioSource lastSound = last.gameObject.AddComponent<AudioSource>();
        Animator lastAnim = last.gameObject.AddComponent<Animator>();

        Engine.Frame();
        Assert.True(mobileOnly.activeSelf && desktopOnly == null);
        Assert.True(!text.gameObject.activeSelf && mobileText.activeSelf);
        Assert.True(lastAnim.GetBool("OffScene") && lastSound.isPlaying);
        // Holding Space for 0.1 s and then releasing it advances a single panel.
        Input.SetKey(KeyCode.Space, true);
        Engine.Seconds(0.1f);
        Input.SetKey(KeyCode.Space, false);
        Engine.Frame();
        Assert.Equal(new[] { false, true, false }, panels.Select(p => p.activeSelf));
        // A press shows panel 2; after a frame, a press on the last panel loads EmptyLoadScene,
        // which goes on to Menu.
        Press(KeyCode.Space);
        Assert.Equal(new[] { false, false, true }, panels.Select(p => p.activeSelf));
        Engine.Frame();
        Press(KeyCode.Space);
        Assert.Equal("EmptyLoadScene", SceneManager.GetActiveScene().name);
        Engine.Seconds(1.1f);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void CloudsAndBirdsCrossTheCameraTintsAndFollowersMove()
    {
        // The camera sits at (0, 2) and is tagged MainCamera.
        Obj("Main Camera", 0, 2, "MainCamera").AddComponent<Camera>();
        GameObject prefabs = Prefabs();
        MoveClouds cloud = Obj("Cloud", parent: prefabs).AddComponent<MoveClouds>();
        // The cloud's speed range is collapsed to 10 and its y range to 1, so the asserted
        // position is fixed; the bird's speed is 5.
        cloud.speedMin = cloud.speedMax = 10;
        cloud.minY = 1;
        cloud.maxY = 1;
        cloud.bufferEndClouds = 2;
        MoveClouds bird = Obj("Bird", parent: prefabs).AddComponent<MoveClouds>();
        bird.speedMin = bird.speedMax = 5;
        CloudsSpawner clouds = Obj("Clouds").AddComponent<CloudsSpawner>();
        clouds.prefabCloud = new[] { cloud.gameObject };
        // Clouds spawn with delay 0.5 and birds with delay 1; 0.6 s in, only one cloud exists.
        clouds.delay = 0.5f;
        BirdSpawner birds = Obj("Birds").AddComponent<BirdSpawner>();
        birds.prefabCloud = new[] { bird.gameObject };
        birds.delay = 1;

        // The crate gets its sprite from the CrateHolder on GAMECTRL.
        Sprite[] crates = { new Sprite(), new Sprite(), new Sprite() };
        Obj("GAMECTRL").AddComponent<CrateHolder>().crates = crates;
        GameObject crate = Obj("Crate");
        SpriteRenderer crateSprite = crate.AddComponent<SpriteRenderer>();
        crate.AddComponent<CrateColour>();
        SpriteRenderer coloured = Obj("Flower").AddComponent<SpriteRenderer>();
        coloured.gameObject.AddComponent<RandomColour>().alpha = 0.5f;
        SpriteRenderer gray = Obj("Rock").AddComponent<SpriteRenderer>();
        gray.gameObject.AddComponent<RandomGrayScale>();
        // label follows target at 1 above it; hiddenLabel's target is inactive.
        GameObject target = Obj("Player", 2, 3);
        NameFollow label = Obj("Name").AddComponent<NameFollow>();
        label.cel = target;
        label.followYdiffer = 1;
        GameObject hidden = Obj("Hidden");
        hidden.SetActive(false);
        NameFollow hiddenLabel = Obj("HiddenName").AddComponent<NameFollow>();
        hiddenLabel.cel = hidden;
        // The mover starts at (0, 1) with timeToLerp 10.
        SpriteTestMovement mover = Obj("Mover", 0, 1).AddComponent<SpriteTestMovement>();
        mover.timeToLerp = 10;

        // After 0.6 s there is exactly one MoveClouds, a cloud clone, with x inside the asserted
        // bounds and y = 3.
        Engine.Seconds(0.6f);
        MoveClouds first = Object.FindObjectsOfType<MoveClouds>().Single();
        Assert.Equal("Cloud(Clone)", first.name);
        Assert.InRange(first.transform.position.x, 16 * 5 / 9f + 10 - 1.5f, 16 * 5 / 9f + 10);
        Assert.Equal(3, first.transform.position.y);

        // The crate's sprite is one of the three, and its tint has blue at least 0.6, not above
        // red or green, with the larger of red and green at 1.
        Assert.Contains(crateSprite.sprite, crates);
        Color c = crateSprite.color;
        Assert.True(c.b >= 0.6f - 1e-5f && c.b <= c.r && c.b <= c.g && System.Math.Max(c.r, c.g) == 1);
        // The random colour keeps alpha 0.5 and has one channel at 0 and one at 1; the grey has
        // three equal channels of at least 0.7.
        c = coloured.color;
        Assert.True(c.a == 0.5f && new[] { c.r, c.g, c.b }.Min() == 0 && new[] { c.r, c.g, c.b }.Max() == 1);
        c = gray.color;
        Assert.True(c.r == c.g && c.g == c.b && c.r >= 0.7f);
        // A label whose target is inactive deactivates itself.
        Assert.False(hiddenLabel.gameObject.activeSelf);
        // After the target moves to (-4, 0), one frame puts the label at (-4, 1).
        target.transform.position = new Vector3(-4, 0, 0);
        Engine.Frame();
        Assert.Equal(new Vector3(-4, 1, 0), label.transform.position);

        // 3.2 s later the first cloud is destroyed, a bird clone exists, and the mover is between
        // 14 and 20 in x with y still 1.
        Engine.Seconds(3.2f);
        Assert.True(first == null);
        Assert.Contains("Bird(Clone)", Object.FindObjectsOfType<MoveClouds>().Select(m => m.name));
        Assert.InRange(mover.transform.position.x, 14, 20);
        Assert.Equal(1, mover.transform.position.y);
        Assert.Empty(Engine.errors);
    }
}
