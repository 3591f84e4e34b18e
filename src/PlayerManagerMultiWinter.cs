/*
 * Drives one player's character in a multiplayer round. Update counts the run time, reads this
 * player's own input axes and turns the horizontal axis into a speed. FixedUpdate applies that
 * speed to the Rigidbody2D, picks the animation state and raises gravity the longer the player
 * stays airborne. Touching a GROUND or WAVE object ends the run through GameLose, and a SIGNLVL
 * trigger ends it through GameWin; each reports to the first manager reference it tests that is
 * set. The die and end flags live in SaveData.staUseGameData.playerData[playerNr - 1], so playerNr
 * is 1-based and must be set before Awake.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.UI;
using TrueSync;

public class PlayerManagerMultiWinter : MonoBehaviour {
    /// <summary>
    /// When normalMulti is set, Start fetches CameraResizeFollow.instance. The VS and normal coop
    /// branches of GameLose, and all of GameWin, write to that camera, and it stays null otherwise.
    /// </summary>
    public bool mobileUIOn, normalMulti; //false na mobilnych
    // Move player
    public float speedX = 10, jumSpeedY = 10, jumTwoSpeedY = 10, acceleration = 1;
    /// <summary>
    /// This is the Lerp factor per second: at a 0.02 s step the factor is 0.08, so each step
    /// removes 8% of the remaining horizontal velocity.
    /// </summary>
    public float stopSlide = 4f; // do zatrzymywania sie Lerp -> premiowane klikniecie w lewo albo prawo
    /// <summary>
    /// isGrounded is recomputed every Update. stopPlayer is set only when there is no input on the
    /// ground, and it makes MovePlayer slide the body to a halt.
    /// </summary>
    bool isGrounded = true, stopPlayer;
    public Transform grounder;
    public float radius;
    public LayerMask ground;
    bool facingRight;
    public float speed;
    float pressedKey;
    Animator anim; // animator
    Rigidbody2D rb;
    public string inpHorizontal = "Horizontal", inpJump = "Jump";
    /// <summary>
    /// Holds the seconds spent airborne; GravityModify uses it to raise gravityScale.
    /// </summary>
    float timeModyfier;
    // teleport player to currently spawn point for player
    public int playerNr;

    /// <summary>
    /// Which of these references is assigned selects the end-of-run handling, because GameLose and
    /// GameWin take the first non-null one in the order they test.
    /// </summary>
    public ManagerMultiEndlessCoop scriptManagerCoop;
    public ManagerMultiEndlessRun scriptManagerRun;
    public ManagerMultiNormalVS scriptManagerNormalVS;
    public ManagerMultiNormalCoop scriptManagerNormalCoop;
    CameraResizeFollow cameraScript;
    [HideInInspector]
    public GameObject checkPoint;
    public GameObject playerNickCanvas;
    /// <summary>
    /// liczSkok counts jumps since leaving the ground: 0 on the ground, 1 after the first jump and
    /// 2 after the second.
    /// </summary>
    int i, liczSkok;

    // SOUND
    AudioSource audioPlayer;
    public GameObject snowBoxFlash, boom;
    AudioClip jump;

    //COUNT TIME
    public Text timerText, timerTextWynik;
    /// <summary>
    /// timer holds the time inside the current second and is reset at each rollover. scoreTime is
    /// never reset and is the score passed to the managers.
    /// </summary>
    float timer, scoreTime, setne, seconds, minutes;

    //mobile UI
    bool sideWalkRight, sideWalkLeft;

    /// <summary>
    /// Switching the body to Dynamic lets gravity and the velocity writes in MovePlayer take
    /// effect.
    /// </summary>
    public void EnablePlayer() {
        playerNickCanvas.SetActive(true);
        rb.bodyType = RigidbodyType2D.Dynamic;
    }

    /// <summary>
    /// Clears this player's flags so the player starts alive and unfinished, before any collision
    /// can test them.
    /// </summary>
    void Awake() {
        SaveData.staUseGameData.playerData[playerNr - 1].isPlayerDie = false;
        SaveData.staUseGameData.playerData[playerNr - 1].isPlayerEnd = false;
    }
    void Start() {
        anim = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();
        audioPlayer = GetComponent<AudioSource>();

        facingRight = true;
        // Needs playerNr and SaveData to be ready, because the axis names are built from the
        // player's saved input choice.
        InputAssign();
        if (normalMulti) {
            cameraScript = CameraResizeFollow.instance;
        }

        SaveData.staUseGameData.playerData[playerNr - 1].isPlayerDie = false;
        SaveData.staUseGameData.playerData[playerNr - 1].isPlayerEnd = false;
        // Replaces any Boom prefab set in the inspector with the one loaded from Resources.
        boom = Resources.Load("Prefab/Boom") as GameObject;

    }

    /// <summary>
    /// The physics step uses the speed that Update last computed.
    /// </summary>
    void FixedUpdate()
    {
        MovePlayer(speed);
        GravityModify();
    }
    void Update() {
        CountTime();
        isGrounded = Physics2D.OverlapCircle(grounder.transform.position, radius, ground); // zwraca true lub false
        // Landing resets the jump count, so a double jump is available again.
        if (isGrounded) { liczSkok = 0; }
        pressedKey = Input.GetAxisRaw(inpHorizontal);
        if (pressedKey == 0) {
            // On the ground MovePlayer eases the velocity to zero. In the air the speed drops to
            // zero at once.
            if (isGrounded) // premiowanie za zatrzymanie w miejscu na ziemi
                stopPlayer = true;
            else // premiowanie za zatrzymanie w miejscu nie na ziemi
                speed = 0;
        } else {
            stopPlayer = false;
            // With the default acceleration of 1, held input adds 1 per second, so reaching a
            // speedX of 10 from rest takes about ten seconds.
            if (isGrounded) {
                // On the ground speed builds up gradually and stops growing once its magnitude
                // passes speedX (so it can overshoot by one frame's step), except against the run.
                if (Mathf.Abs(speed) <= speedX || speed * pressedKey < 0) { speed += pressedKey * Time.deltaTime * acceleration; }
            } else  // po skoku kontroluje oddaloscprefabPlayerFinal od ziemi
            speed = pressedKey * speedX;
        }
        ///// SKOKI! /////
        if (Input.GetButtonDown(inpJump)) { Jump2(); }
        // Flip reads the rigidbody velocity, so the facing follows the actual motion rather than
        // the input.
        Flip();
    }

    /// <summary>
    /// The checks run in order and later ones override earlier ones. Airborne shows state 4 after a
    /// second jump and 3 otherwise; grounded shows 2 while moving and 0 when stopping. Grounded
    /// with stopPlayer set therefore shows 0 even while still sliding.
    /// </summary>
    void MovePlayer(float playerSpeed) {
        if (!isGrounded) {
            if (liczSkok > 1)
                anim.SetInteger("State", 4);
            else
                anim.SetInteger("State", 3);
        }
        if (playerSpeed != 0 & isGrounded) { anim.SetInteger("State", 2); }//biegniesz
        if (stopPlayer & isGrounded) { anim.SetInteger("State", 0); }//stoisz

        // Only the x of the Lerp is used. For example, a velocity of 5 with stopSlide 4 and a 0.02
        // step gives 5 + (0 - 5) * 0.08 = 4.6. Inside FixedUpdate, Time.deltaTime returns the
        // fixed step.
        if (stopPlayer) {
            speed = Vector2.Lerp(new Vector2(rb.velocity.x, rb.velocity.y), new Vector2(0, rb.velocity.y), stopSlide * Time.deltaTime).x;
        }
        // Keeps the current vertical velocity, so jumps and gravity are not overwritten.
        rb.velocity = new Vector3(speed, rb.velocity.y, 0f);
    }
    /// <summary>
    /// Sets the sign of the x scale from the velocity. Below a speed of 0.2 the facing stays as it
    /// is, so a near stop does not flip the sprite.
    /// </summary>
    void Flip() {
        if (rb.velocity.x > .2f) {
            Vector3 characterScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, 1f);
            transform.localScale = characterScale;
        } else if (rb.velocity.x < -.2f) {
            Vector3 characterScale = new Vector3(-Mathf.Abs(transform.localScale.x), transform.localScale.y, 1f);
            transform.localScale = characterScale;
        }
    }

    void MobileInput() {
        if (!stopPlayer) {
            if (sideWalkRight) {
                WalkRight();
            } else if (sideWalkLeft) {
                WalkLeft();
            }
        }
    }

    /// <summary>
    /// GROUND is matched on the collider's tag and WAVE on the object's tag. The die flag makes the
    /// loss run only once per life.
    /// </summary>
    void OnCollisionEnter2D(Collision2D other) {
        if (other.collider.tag == "GROUND" || other.gameObject.tag == "WAVE") {
            if (!SaveData.staUseGameData.playerData[playerNr - 1].isPlayerDie) {
                StartCoroutine(GameLose());
            }
        }else if(other.gameObject.tag == "SNOWBOX") {
            // The snow box is destroyed 0.2 s later, not at once, and the flash is spawned at its
            // position.
            Instantiate(snowBoxFlash,other.transform.position,Quaternion.identity);
	        Destroy(other.gameObject,0.2f);
        }
	}
    
    /// <summary>
    /// Trigger contacts end the run the same way. SIGNLVL wins only while the end flag is still
    /// clear.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other) {
        if (other.gameObject.tag == "GROUND" || other.gameObject.tag == "WAVE") {
            if (!SaveData.staUseGameData.playerData[playerNr - 1].isPlayerDie) {
                StartCoroutine(GameLose());
            }
        } else if (other.gameObject.tag == "SIGNLVL" && !SaveData.staUseGameData.playerData[playerNr - 1].isPlayerEnd) {
            StartCoroutine(GameWin());
        }
    }

    /// <summary>
    /// StartCoroutine runs this body at once up to the yield, so the die flag is set before the
    /// calling collision handler returns. Any further contact in the same frame then sees it.
    /// </summary>
    public IEnumerator GameLose() {
		Instantiate (boom, this.gameObject.transform.position, Quaternion.identity);
        SaveData.staUseGameData.playerData[playerNr - 1].isPlayerDie = true;
        anim.SetInteger("State", 0);
        playerNickCanvas.SetActive(false);
		// Copies the final time into the result label before the mode branch runs; the VS and
		// normal coop branches overwrite it afterwards.
		timerTextWynik.text = minutes + ":" + seconds + ":" + setne;

        // Endless run mode hides the player and reports the accumulated scoreTime together with
        // the on-screen time text.
        if (scriptManagerRun != null) {
            this.gameObject.SetActive(false);
            scriptManagerRun.PlayerEnd(playerNr,scoreTime,timerText.text);
        }else if(scriptManagerCoop != null) {
            this.gameObject.SetActive(false);
            scriptManagerCoop.PlayerEnd(playerNr);
        }else if(scriptManagerNormalVS != null) {
            this.gameObject.SetActive(false);
            // A VS loss reports a fixed 999999 score and a zero time text.
            scriptManagerNormalVS.PlayerEnd(playerNr,999999, "00:00:00");
            timerTextWynik.text = "00:00:00";
            cameraScript.t1 = 0;
        }
        else if(scriptManagerNormalCoop != null) {
            // When a checkpoint exists, normal coop respawns the player there, clears the die flag
            // and decrements the camera's destrPlayer. Without a checkpoint the player is pushed
            // to z 1000 and its body is frozen as Static.
            if(CheckPointMulti.instance != null){
                transform.position = CheckPointMulti.instance.transform.position;
                SaveData.staUseGameData.playerData[playerNr - 1].isPlayerDie = false;
                this.gameObject.SetActive(true);
                playerNickCanvas.SetActive(true);
                cameraScript.t1 = 0;        
                cameraScript.destrPlayer --;    
            }else {
                transform.position = new Vector3(transform.position.x,transform.position.y,1000);
                rb.bodyType = RigidbodyType2D.Static;
                cameraScript.t1 = 0;
            }
            scriptManagerNormalCoop.PlayerEnd(playerNr, 0, "00:00:00", true);
            timerTextWynik.text = "00:00:00";
        }

        // All the work is done before this yield. Deactivating the object in the branches above
        // therefore stops nothing that is still pending.
        yield return null;
	}

    /// <summary>
    /// Sets the end flag, reports scoreTime and the time text to the VS or normal coop manager,
    /// then removes the player.
    /// </summary>
    public IEnumerator GameWin() {
        playerNickCanvas.SetActive(false);
        SaveData.staUseGameData.playerData[playerNr - 1].isPlayerEnd = true;
        timerTextWynik.text = minutes + ":" + seconds + ":" + setne;
        if(scriptManagerNormalVS != null) {
            scriptManagerNormalVS.PlayerEnd(playerNr,scoreTime,timerText.text);
        }else if(scriptManagerNormalCoop != null) {
            scriptManagerNormalCoop.PlayerEnd(playerNr,scoreTime,timerText.text, false);
        }
        cameraScript.t1 = 0;
        // Destroy takes effect at the end of the frame, after the yield below.
        Destroy(this.gameObject);
        yield return null;
    }

    /// <summary>
    /// Appends the player's inputChoose to the base axis names. Each resulting axis must exist in
    /// the Input Manager, or GetAxisRaw throws.
    /// </summary>
    void InputAssign()
    {
        inpHorizontal = "Horizontal" + SaveData.staUseGameData.playerData[playerNr - 1].inputChoose;
        inpJump = "Jump" + SaveData.staUseGameData.playerData[playerNr - 1].inputChoose;
    }

    /// <summary>
    /// Rounds timer to hundredths and rolls over into seconds at 100 and into minutes at 60 (0x3c)
    /// seconds. For example, timer 0.996 rounds to 100, which adds a second and resets timer. The
    /// parts are floats shown without padding, such as "1:5:37".
    /// </summary>
    void CountTime() {
        timer += Time.deltaTime;
        scoreTime += Time.deltaTime;
        setne = Mathf.Round(timer * 100);
        if (setne >= 100) {
            seconds++;
            timer = 0x0; //system 16 - na status jestto 0
        }
        if (seconds == 0x3c) {
            minutes++;
            seconds = 0x0; //system 16 - na status jestto 0
        }
        timerText.text = minutes + ":" + seconds + ":" + setne;
    }

    ///////////////////////////MOBILE UI FUNCTION////////////////////////
    public void SideWalkRight() {
        // Sets the direction flag that MobileInput reads, and clears stopPlayer so the ground
        // slide-to-stop no longer acts.
        sideWalkRight = true;
        sideWalkLeft = false;
        stopPlayer = false;
    }
    public void SideWalkLeft() {
        sideWalkRight = false;
        sideWalkLeft = true;
        stopPlayer = false;
    }

    //player change side
    public void WalkLeft()
    {
        // Jumps straight to full speed with no acceleration, and mirrors the scale only when
        // facingRight says the player faces the other way.
        speed = -speedX;
        if (facingRight)
        {
            facingRight = !facingRight;
            Vector3 scaler = transform.localScale;
            scaler.x *= -1;
            transform.localScale = scaler;
        }
    }
    public void WalkRight()
    {
        speed = speedX;
        if (!facingRight)
        {
            facingRight = !facingRight;
            Vector3 scaler = transform.localScale;
            scaler.x *= -1;
            transform.localScale = scaler;
        }
    }
    public void StopMoving()
    {
        speed = 0;
    }

    /// <summary>
    /// Rechecks the ground itself, because this public method can run outside Update. In the air
    /// with a count of 0, such as after walking off a ledge, the count becomes 1, so only the
    /// second-jump velocity is used. At 2, nothing happens.
    /// </summary>
    public void Jump2()
    {
        isGrounded = Physics2D.OverlapCircle(grounder.transform.position, radius, ground); // zwraca true lub false
        if (isGrounded)
        {
            liczSkok = 0;
        }
        else if (liczSkok < 2)
        {
            liczSkok = 1;
        }

        if (liczSkok == 0)
        {
            audioPlayer.Play();
            // The x set here is replaced by speed at the next MovePlayer, so only the vertical
            // part lasts.
            rb.velocity = new Vector3(0, jumSpeedY, 0);
            liczSkok = 1;
        }
        else if (liczSkok == 1)
        {
            audioPlayer.Play();
            rb.velocity = new Vector3(0, jumTwoSpeedY, 0);
            liczSkok = 2;
        }

    }
    /// Gravity modification in air;
    void GravityModify()
    {
        // In FixedUpdate this adds the fixed step. After 1.75 s in the air gravityScale is 1 +
        // 1.75 / 3.5 = 1.5, and on the ground it goes back to 1.
        if (!isGrounded)
        {
            timeModyfier += Time.deltaTime;
        }
        else
        {
            timeModyfier = 0;
        }
        GetComponent<Rigidbody2D>().gravityScale = 1 + timeModyfier / 3.5f;
    }
}
