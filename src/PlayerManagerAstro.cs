/*
 * Two 2D platformer player controllers share one scheme: Update samples ground contact and input,
 * FixedUpdate writes speed into the Rigidbody2D and picks an Animator State, and Jump2 allows one
 * ground jump plus one air jump. PlayerManagerAstro sets speed instantly and deactivates its
 * object in GameLose; PlayerManagerWinter ramps ground speed, slides to a stop, and in GameLose
 * leaves a Static body that EnablePlayer makes Dynamic again. Both count jumps and GameLose runs
 * in the shared profile's achievement arrays.
 */
using System;
using System.Collections;
using UnityEngine;

public class PlayerManagerAstro : MonoBehaviour
{
    private void Start()
    {
        this.anim = base.GetComponent<Animator>();
        this.rb = base.GetComponent<Rigidbody2D>();
        this.audioPlayer = base.GetComponent<AudioSource>();
        this.facingRight = true;
    }

    /// <summary>
    /// Applies speed on every physics step, even after finished stops Update, so the last speed
    /// keeps being used.
    /// </summary>
    private void FixedUpdate()
    {
        this.MovePlayer(this.speed);
    }

    private void Update()
    {
        if (this.finished)
        {
            return;
        }
        // OverlapCircle gives null when no collider on the ground layers lies within radius, which
        // converts to false.
        this.isGrounded = Physics2D.OverlapCircle(this.grounder.transform.position, this.radius, this.ground);
        if (this.isGrounded)
        {
            this.liczSkok = 0;
        }
        // On mobile this is skipped and speed keeps whatever WalkLeft, WalkRight or StopMoving
        // last set.
        if (!Application.isMobilePlatform) this.speed = Input.GetAxisRaw("Horizontal") * this.speedX;
        this.Flip();
        if (Input.GetButtonDown("Jump"))
        {
            this.Jump2();
        }
    }

    /// <summary>
    /// Picks the Animator State: 4 airborne with liczSkok above 1, 3 airborne otherwise, 2 grounded
    /// and moving, 0 grounded and still.
    /// </summary>
    private void MovePlayer(float playerSpeed)
    {
        if (!this.isGrounded)
        {
            if (this.liczSkok > 1)
            {
                this.anim.SetInteger("State", 4);
            }
            else
            {
                this.anim.SetInteger("State", 3);
            }
        }
        if (playerSpeed != 0f && this.isGrounded)
        {
            this.anim.SetInteger("State", 2);
        }
        if (playerSpeed == 0f && this.isGrounded)
        {
            this.anim.SetInteger("State", 0);
        }
        // Only x is driven; y keeps gravity and jump velocity.
        this.rb.velocity = new Vector3(this.speed, this.rb.velocity.y, 0f);
    }

    /// <summary>
    /// Negates localScale.x only when speed's sign disagrees with facingRight; speed 0 keeps the
    /// current facing.
    /// </summary>
    private void Flip()
    {
        if (this.speed > 0f && !this.facingRight)
        {
            this.facingRight = !this.facingRight;
            Vector3 localScale = base.transform.localScale;
            localScale.x *= -1f;
            base.transform.localScale = localScale;
            return;
        }
        if (this.speed < 0f && this.facingRight)
        {
            this.facingRight = !this.facingRight;
            Vector3 localScale = base.transform.localScale;
            localScale.x *= -1f;
            base.transform.localScale = localScale;
        }
    }

    /// <summary>
    /// GROUND or WAVE starts GameLose; SIGNLVL sets finished, which stops input and ground checks
    /// in Update.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.collider.tag == "GROUND" || other.gameObject.tag == "WAVE")
        {
            base.StartCoroutine(this.GameLose());
        }
        if (other.gameObject.tag == "SIGNLVL")
        {
            this.finished = true;
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "GROUND")
        {
            base.StartCoroutine(this.GameLose());
        }
    }

    private void OnParticleCollision(GameObject other)
    {
        base.StartCoroutine(this.GameLose());
    }

    private void RestartLevel()
    {
        Application.LoadLevel(Application.loadedLevel);
    }

    /// <summary>
    /// Spawns boom, hides mobile controls on Android, mutes the Clouds audio, shows Blob and
    /// BlobText and pauses LevelTimer; each object looked up by name must exist and be active, or
    /// Find returns null and this throws.
    /// </summary>
    public IEnumerator GameLose()
    {
        UnityEngine.Object.Instantiate<GameObject>(this.boom, base.gameObject.transform.position, Quaternion.identity);
        if (Application.platform == RuntimePlatform.Android)
        {
            // GameObject.Find only sees active objects, so MOBILE UI is handed to
            // checkpoint_control before the next line deactivates MobileUI.
            GameObject.Find("CHECKPOINT CONTROL").GetComponent<checkpoint_control>().MOBILEUI = GameObject.Find("MOBILE UI");
            GameObject.Find("GAMECTRL").GetComponent<UIMenuCTRL>().MobileUI.SetActive(false);
        }
        GameObject.Find("Clouds").GetComponentInChildren<AudioSource>().mute = true;
        this.speed = 0f;
        this.Blob.SetActive(true);
        this.BlobText.SetActive(true);
        GameObject.Find("Scripts").GetComponent<LevelTimer>().paused = true;
        this.anim.SetInteger("State", 0);
        // The rest runs at the end of this frame, after rendering.
        yield return new WaitForEndOfFrame();
        SaveData.staUseGameData.achiws.achiwmentProgress[0]++;
        // Clears every held axis and button for the current frame.
        Input.ResetInputAxes();
        // Deactivating the object also stops this coroutine, so the final yield never resumes.
        base.gameObject.SetActive(false);
        yield return null;
    }

    /// <summary>
    /// Sets full left speed at once and mirrors the sprite if it faced right; speed stays until
    /// another Walk or StopMoving call.
    /// </summary>
    public void WalkLeft()
    {
        this.speed = -this.speedX;
        if (this.facingRight)
        {
            this.facingRight = !this.facingRight;
            Vector3 localScale = base.transform.localScale;
            localScale.x = -localScale.x;
            base.transform.localScale = localScale;
        }
    }

    public void WalkRight()
    {
        this.speed = this.speedX;
        if (!this.facingRight)
        {
            this.facingRight = !this.facingRight;
            Vector3 localScale = base.transform.localScale;
            localScale.x = -localScale.x;
            base.transform.localScale = localScale;
        }
    }

    public void StopMoving()
    {
        this.speed = 0f;
    }

    /// <summary>
    /// Repeats the ground check so the result holds when called from outside Update, such as a UI
    /// button.
    /// </summary>
    public void Jump2()
    {
        this.isGrounded = Physics2D.OverlapCircle(this.grounder.transform.position, this.radius, this.ground);
        if (this.isGrounded)
        {
            this.liczSkok = 0;
        }
        else if (this.liczSkok < 2)
        {
            // Leaving the ground without jumping sets liczSkok to 1, so only the jumTwoSpeedY jump
            // is left.
            this.liczSkok = 1;
        }
        if (this.liczSkok == 0)
        {
            this.audioPlayer.Play();
            // x is zeroed for this step only; the next FixedUpdate writes speed back.
            this.rb.velocity = new Vector3(0f, this.jumSpeedY, 0f);
            this.liczSkok = 1;
            SaveData.staUseGameData.achiws.stats[12]++;
            return;
        }
        // Example: a press on the ground gives jumSpeedY and liczSkok 1, a press in the air gives
        // jumTwoSpeedY and liczSkok 2, and further presses do nothing until landing.
        if (this.liczSkok == 1)
        {
            this.audioPlayer.Play();
            this.rb.velocity = new Vector3(0f, this.jumTwoSpeedY, 0f);
            this.liczSkok = 2;
            SaveData.staUseGameData.achiws.stats[13]++;
        }
    }

    private void GravityModify()
    {
        if (!this.isGrounded)
        {
            this.timeModyfier += Time.deltaTime;
        }
        else
        {
            this.timeModyfier = 0f;
        }
        // Example, if called each frame: after 3.5 seconds airborne the scale is 1 + 3.5 / 3.5 =
        // 2, and after 7 seconds it is 3.
        base.GetComponent<Rigidbody2D>().gravityScale = 1f + this.timeModyfier / 3.5f;
    }

    public float speedX;

    public float jumSpeedY;

    public float jumTwoSpeedY;

    public Transform grounder;

    public float radius;

    public LayerMask ground;

    private bool facingRight;

    public float speed;

    private Animator anim;

    private Rigidbody2D rb;

    private AudioSource audioPlayer;

    private AudioClip jump;

    public AudioSource kick;

    private float timeModyfier;

    private bool isGrounded = true;

    private bool finished;

    private int i;

    /// <summary>
    /// 0 on the ground, 1 after the first jump or after leaving the ground, 2 after the second
    /// jump.
    /// </summary>
    private int liczSkok;

    public GameObject GamePanel;

    public GameObject Blob;

    public GameObject BlobText;

    public GameObject boom;
}

/// <summary>
/// Unlike PlayerManagerAstro, ground speed ramps by acceleration, releasing input slides to a stop,
/// and mobile walking runs every frame from the sideWalk flags.
/// </summary>
public class PlayerManagerWinter : MonoBehaviour
{
    /// <summary>
    /// Reverses part of GameLose: reads facing from the scale sign, makes this object
    /// CameraFollow.instance.cel again and the body Dynamic; position is not restored.
    /// </summary>
    public void EnablePlayer()
    {
        this.facingRight = base.transform.localScale.x > 0f;
        CameraFollow.instance.cel = base.gameObject;
        this.rb.bodyType = RigidbodyType2D.Dynamic;
    }

    private void Start()
    {
        if (Application.isMobilePlatform)
        {
            this.mobileUIOn = true;
        }
        else
        {
            this.mobileUIOn = false;
        }
        this.anim = base.GetComponent<Animator>();
        this.rb = base.GetComponent<Rigidbody2D>();
        this.audioPlayer = base.GetComponent<AudioSource>();
        this.facingRight = true;
        this.vY = base.transform.localScale.y;
    }

    private void FixedUpdate()
    {
        this.MovePlayer(this.speed);
    }

    private void Update()
    {
        if (this.finished)
        {
            return;
        }
        this.isGrounded = Physics2D.OverlapCircle(this.grounder.transform.position, this.radius, this.ground);
        if (this.isGrounded)
        {
            this.liczSkok = 0;
        }
        // While a side is selected and stopPlayer is clear, WalkRight or WalkLeft runs every
        // frame, so the ground speed ramps once per frame.
        if (this.mobileUIOn)
        {
            if (!this.stopPlayer)
            {
                if (this.sideWalkRight)
                {
                    this.WalkRight();
                }
                else if (this.sideWalkLeft)
                {
                    this.WalkLeft();
                }
            }
        }
        else
        {
            this.pressedKey = Input.GetAxisRaw("Horizontal");
            // No key: on the ground stopPlayer makes MovePlayer slide to a stop; in the air
            // horizontal speed drops to 0 at once.
            if (this.pressedKey == 0f)
            {
                if (this.isGrounded)
                {
                    this.stopPlayer = true;
                }
                else
                {
                    this.speed = 0f;
                }
            }
            else
            {
                this.stopPlayer = false;
                if (this.isGrounded)
                {
                    // Ground speed grows by acceleration per second while |speed| ≤ speedX, so it
                    // can end one step past speedX, and always against the current direction. With
                    // acceleration 30 at 60 fps the step is 0.5.
                    if (Mathf.Abs(this.speed) <= this.speedX || this.speed * this.pressedKey < 0f)
                    {
                        this.speed += this.pressedKey * Time.deltaTime * this.acceleration;
                    }
                }
                else
                {
                    // In the air the key sets full speed at once, skipping the ramp.
                    this.speed = this.pressedKey * this.speedX;
                }
                // Sets scale x to a fixed ±0.3 from speed's sign without touching facingRight;
                // speed 0 leaves the scale unchanged.
                Vector3 localScale = base.transform.localScale;
                if (this.speed < 0f)
                {
                    localScale.x = -0.3f;
                    base.transform.localScale = localScale;
                }
                else if (this.speed > 0f)
                {
                    localScale.x = 0.3f;
                    base.transform.localScale = localScale;
                }
                Debug.Log(this.speedX);
            }
        }
        if (Input.GetButtonDown("Jump"))
        {
            this.Jump2();
        }
    }

    /// <summary>
    /// Same State choice as PlayerManagerAstro, except idle needs stopPlayer and, when both apply,
    /// 0 overrides 2.
    /// </summary>
    private void MovePlayer(float playerSpeed)
    {
        if (!this.isGrounded)
        {
            if (this.liczSkok > 1)
            {
                this.anim.SetInteger("State", 4);
            }
            else
            {
                this.anim.SetInteger("State", 3);
            }
        }
        if (playerSpeed != 0f && this.isGrounded)
        {
            this.anim.SetInteger("State", 2);
        }
        if (this.stopPlayer && this.isGrounded)
        {
            this.anim.SetInteger("State", 0);
        }
        if (this.stopPlayer)
        {
            // Decays the body's current x velocity toward 0; inside FixedUpdate Time.deltaTime is
            // the fixed step. Example: x 6, stopSlide 4, step 0.02 gives t 0.08 and 6 × 0.92 =
            // 5.52.
            this.speed = Vector2.Lerp(new Vector2(this.rb.velocity.x, this.rb.velocity.y), new Vector2(0f, this.rb.velocity.y), this.stopSlide * Time.deltaTime).x;
        }
        this.rb.velocity = new Vector3(this.speed, this.rb.velocity.y, 0f);
    }

    /// <summary>
    /// GROUND or WAVE starts GameLose; a SNOWBOX is replaced by snowBoxFlash and removed 0.2
    /// seconds later; a solid SIGNLVL only sets finished.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.collider.tag == "GROUND" || other.gameObject.tag == "WAVE")
        {
            base.StartCoroutine(this.GameLose());
            return;
        }
        if (other.gameObject.tag == "SNOWBOX")
        {
            UnityEngine.Object.Instantiate<GameObject>(this.snowBoxFlash, other.transform.position, Quaternion.identity);
            UnityEngine.Object.Destroy(other.gameObject, 0.2f);
            return;
        }
        if (other.gameObject.tag == "SIGNLVL")
        {
            this.finished = true;
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "GROUND")
        {
            base.StartCoroutine(this.GameLose());
            return;
        }
        // Runs once: finished blocks a second pass, and a solid SIGNLVL collision that set
        // finished first also skips this, rewards included.
        if (other.gameObject.tag == "SIGNLVL" && !this.finished)
        {
            this.finished = true;
            this.rb.constraints = (RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation);
            this.anim.SetInteger("State", 6);
            // Destroy is deferred to the end of the frame, so the lines below still run;
            // afterwards this component's Update, FixedUpdate and handlers stop.
            UnityEngine.Object.Destroy(this);
            this.EndLevelUI.SetActive(true);
            // Adds LevelScoreApple to money and LevelScoreGoldApple to premiumMoney, then writes
            // the profile file.
            SaveData.staUseGameData.money += ScoreCount.instance.LevelScoreApple;
            SaveData.staUseGameData.premiumMoney += ScoreCount.instance.LevelScoreGoldApple;
            SaveData.SaveUseProfile();
        }
    }

    /// <summary>
    /// Like PlayerManagerAstro.GameLose, but checks isMobilePlatform, skips the checkpoint handoff
    /// and keeps the object active.
    /// </summary>
    public IEnumerator GameLose()
    {
        UnityEngine.Object.Instantiate<GameObject>(this.boom, base.gameObject.transform.position, Quaternion.identity);
        if (Application.isMobilePlatform)
        {
            GameObject.Find("GAMECTRL").GetComponent<UIMenuCTRL>().MobileUI.SetActive(false);
        }
        GameObject.Find("Clouds").GetComponentInChildren<AudioSource>().mute = true;
        this.speed = 0f;
        this.Blob.SetActive(true);
        this.BlobText.SetActive(true);
        GameObject.Find("Scripts").GetComponent<LevelTimer>().paused = true;
        this.anim.SetInteger("State", 0);
        yield return new WaitForEndOfFrame();
        SaveData.staUseGameData.achiws.achiwmentProgress[0]++;
        Input.ResetInputAxes();
        // Clears the camera target, moves the player to (-100, -100, -100) and makes the body
        // Static; EnablePlayer restores target and body type.
        CameraFollow.instance.cel = null;
        base.transform.position = new Vector3(-100f, -100f, -100f);
        this.rb.bodyType = RigidbodyType2D.Static;
        yield return null;
    }

    public void SideWalkRight()
    {
        this.sideWalkRight = true;
        this.sideWalkLeft = false;
        this.stopPlayer = false;
    }

    public void SideWalkLeft()
    {
        this.sideWalkRight = false;
        this.sideWalkLeft = true;
        this.stopPlayer = false;
    }

    /// <summary>
    /// In the air sets -speedX at once; on the ground subtracts acceleration × deltaTime until
    /// speed reaches -speedX, which it can pass by one step.
    /// </summary>
    public void WalkLeft()
    {
        this.stopPlayer = false;
        if (!this.isGrounded)
        {
            this.speed = -this.speedX;
        }
        else if (this.speed > -this.speedX)
        {
            this.speed += Time.deltaTime * -this.acceleration;
        }
        MonoBehaviour.print("left" + this.speed);
        if (this.facingRight)
        {
            this.facingRight = !this.facingRight;
            Vector3 localScale = base.transform.localScale;
            localScale.x = -localScale.x;
            base.transform.localScale = localScale;
        }
    }

    public void WalkRight()
    {
        this.stopPlayer = false;
        this.stopPlayer = false;
        if (!this.isGrounded)
        {
            this.speed = this.speedX;
        }
        else if (this.speed < this.speedX)
        {
            this.speed += Time.deltaTime * this.acceleration;
        }
        if (!this.facingRight)
        {
            this.facingRight = !this.facingRight;
            Vector3 localScale = base.transform.localScale;
            localScale.x = -localScale.x;
            base.transform.localScale = localScale;
        }
    }

    /// <summary>
    /// Sets stopPlayer so Update stops walking and MovePlayer slides; sideWalkRight is left true.
    /// </summary>
    public void StopMoving()
    {
        this.stopPlayer = true;
        this.sideWalkRight = true;
        this.sideWalkLeft = false;
    }

    /// <summary>
    /// Same one ground jump plus one air jump and stats counters as PlayerManagerAstro.Jump2.
    /// </summary>
    public void Jump2()
    {
        this.isGrounded = Physics2D.OverlapCircle(this.grounder.transform.position, this.radius, this.ground);
        if (this.isGrounded)
        {
            this.liczSkok = 0;
        }
        else if (this.liczSkok < 2)
        {
            this.liczSkok = 1;
        }
        if (this.liczSkok == 0)
        {
            this.audioPlayer.Play();
            this.rb.velocity = new Vector3(0f, this.jumSpeedY, 0f);
            this.liczSkok = 1;
            SaveData.staUseGameData.achiws.stats[12]++;
            return;
        }
        if (this.liczSkok == 1)
        {
            this.audioPlayer.Play();
            this.rb.velocity = new Vector3(0f, this.jumTwoSpeedY, 0f);
            this.liczSkok = 2;
            SaveData.staUseGameData.achiws.stats[13]++;
        }
    }

    private void GravityModify()
    {
        if (!this.isGrounded)
        {
            this.timeModyfier += Time.deltaTime;
        }
        else
        {
            this.timeModyfier = 0f;
        }
        base.GetComponent<Rigidbody2D>().gravityScale = 1f + this.timeModyfier / 3.5f;
    }

    public float speedX;

    public float jumSpeedY;

    public float jumTwoSpeedY;

    public float acceleration;

    public Transform grounder;

    public float radius;

    public LayerMask ground;

    private bool facingRight;

    public float speed;

    private Animator anim;

    public float stopSlide = 4f;

    private Rigidbody2D rb;

    private AudioSource audioPlayer;

    private AudioClip jump;

    public AudioSource kick;

    private bool finished;

    private float vY;

    private int i;

    private int liczSkok;

    private float pressedKey;

    public bool mobileUIOn;

    private bool isGrounded = true;

    /// <summary>
    /// Set when no key is held or by StopMoving; blocks mobile walking and starts the slide in
    /// MovePlayer.
    /// </summary>
    private bool stopPlayer;

    public GameObject Blob;

    public GameObject BlobText;

    public GameObject snowBoxFlash;

    public GameObject EndLevelUI;

    public GameObject boom;

    private bool sideWalkRight;

    private bool sideWalkLeft;

    private float timeModyfier;
}
