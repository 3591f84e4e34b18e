/*
 * Drives one player in a local multiplayer platformer. Each frame it reads that player's own input
 * axes, moves a Rigidbody2D, allows a double jump, mirrors the sprite and shows a running clock.
 * Per-player state lives in SaveData.staUseGameData.playerData at index playerNr - 1. Awake clears
 * that entry's isPlayerDie and isPlayerEnd flags, and those flags guard the loss and win paths.
 * Touching GROUND or WAVE starts GameLose, and a SIGNLVL trigger starts GameWin; each reports to
 * whichever mode manager reference is set. Start builds the axis names before input is read, and
 * it fetches cameraScript only when normalMulti is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerManagerMulti1 : MonoBehaviour
{
    public bool normalMulti;

    public float speedX, jumSpeedY, jumTwoSpeedY;
    public Transform grounder;
    public float radius;
    public LayerMask ground;
    private bool facingRight;
    public float speed;
    private Animator anim;
    private Rigidbody2D rb;
    private AudioSource audioPlayer;
    private AudioClip jump;
    private bool isGrounded = true;
    public bool gravityModify=true;
    private float timeModyfier = 0;
    /// <summary>
    /// This number is 1-based: every playerData lookup subtracts one from it.
    /// </summary>
    public int playerNr;
    public string inpHorizontal = "Horizontal", inpJump = "Jump";
    public ManagerMultiEndlessCoop scriptManagerCoop;
    public ManagerMultiEndlessRun scriptManagerRun;
    public ManagerMultiNormalVS scriptManagerNormalVS;
    public ManagerMultiNormalCoop scriptManagerNormalCoop;
    private CameraResizeFollow cameraScript;
    public GameObject playerNickCanvas;
    private int i;

    /// <summary>
    /// Counts jumps used since the player last touched ground. It is 1 after the first jump or
    /// after leaving ground without jumping, and 2 after the double jump.
    /// </summary>
    int liczSkok = 0;
    public GameObject boom;

    public Text timerText, timerTextWynik;
    private float timer;
    private float scoreTime;
    float setne, seconds, minutes;

    /// <summary>
    /// Undoes the parking done in GameLose when no checkpoint exists: it shows the nickname again
    /// and switches the body from Static back to Dynamic.
    /// </summary>
    public void EnablePlayer()
    {
        playerNickCanvas.SetActive(true);
        rb.bodyType = RigidbodyType2D.Dynamic;
        
    }

    private void Awake()
    {

        SaveData.staUseGameData.playerData[playerNr - 1].isPlayerDie = false;
        SaveData.staUseGameData.playerData[playerNr - 1].isPlayerEnd = false;

    }
    void Start()
    {
       
        anim = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();
        audioPlayer = GetComponent<AudioSource>();
        facingRight = true;

        InputAssign();

        if (normalMulti)
        {
            cameraScript = CameraResizeFollow.instance;
        }
    }


    void FixedUpdate()
    {
        MovePlayer(speed);
        GravityModify();
    }

    void Update()
    {
        CountTime();
        // When the grounder circle touches the ground layer, the jump count resets so both jumps
        // are available again.
        isGrounded = Physics2D.OverlapCircle(grounder.transform.position, radius, ground);
        if (isGrounded)
        {
            liczSkok = 0;
        }

        // GetAxisRaw gives -1, 0 or 1 for keys, so with speedX 5 the speed is -5, 0 or 5.
        speed = Input.GetAxisRaw(inpHorizontal) * speedX;
        Flip();

        if (Input.GetButtonDown(inpJump))
        {
            Jump2();
        }

    }

    /// <summary>
    /// Picks the animator State: 4 when airborne after a double jump, 3 when otherwise airborne, 2
    /// when grounded and moving, and 0 when grounded and still.
    /// </summary>
    private void MovePlayer(float playerSpeed)
    {
        if (!isGrounded)
        {
            if (liczSkok > 1)
            {
                anim.SetInteger("State", 4);
            }
            else
            {
                anim.SetInteger("State", 3);
            }


        }
        if (playerSpeed != 0 && isGrounded)
        {

            anim.SetInteger("State", 2);
        }

        if (playerSpeed == 0 && isGrounded)
        {

            anim.SetInteger("State", 0);
        }

        // Only the horizontal part is replaced, so gravity and jump velocity carry over; this also
        // restores x motion after Jump2 zeroes it.
        rb.velocity = new Vector3(speed, rb.velocity.y, 0);
    }

    private void Flip()
    {
        // Mirrors the sprite only when the sign of speed disagrees with the facing; at speed 0 the
        // facing stays as it was.
        if (speed > 0 && !facingRight || speed < 0 && facingRight)
        {
            facingRight = !facingRight;
            Vector3 playerScale = transform.localScale;
            playerScale.x *= -1;
            transform.localScale = playerScale;
        }
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        // GROUND is matched on the hit collider's tag and WAVE on the other object's tag. The
        // isPlayerDie check stops repeated contacts from starting GameLose again.
        if (other.collider.tag == "GROUND" || other.gameObject.tag == "WAVE")
        {
            if (!SaveData.staUseGameData.playerData[playerNr - 1].isPlayerDie)
            {
                StartCoroutine(GameLose());
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "GROUND")
        {
            if (!SaveData.staUseGameData.playerData[playerNr - 1].isPlayerDie)
            {
                StartCoroutine(GameLose());
            }

        }
        else if (other.gameObject.tag == "SIGNLVL")
        {
            if (!SaveData.staUseGameData.playerData[playerNr - 1].isPlayerEnd)
            {
                StartCoroutine(GameWin());
            }
        }
    }

    /// <summary>
    /// The first non-null manager reference, checked in the order run, endless coop, normal versus,
    /// normal coop, decides how the loss is handled.
    /// </summary>
    public IEnumerator GameLose()
    {

        Instantiate(boom, gameObject.transform.position, Quaternion.identity);

        SaveData.staUseGameData.playerData[playerNr - 1].isPlayerDie = true;
        anim.SetInteger("State", 0);
        playerNickCanvas.SetActive(false);
        // Freezes the current clock into the result text before a branch may overwrite it with
        // zeros.
        timerTextWynik.text = "" + minutes + ":" + seconds + ":" + setne;

        if (scriptManagerRun != null)
        {

            // Deactivating the object stops this coroutine only at its next yield, so the report
            // call below still runs.
            gameObject.SetActive(false);
            scriptManagerRun.PlayerEnd(playerNr, scoreTime, timerText.text);

        }
        else if (scriptManagerCoop != null)
        {
            gameObject.SetActive(false);
            scriptManagerCoop.PlayerEnd(playerNr);
        }
        else if (scriptManagerNormalVS != null)
        {
            gameObject.SetActive(false);
            // In versus mode a loss is reported as 999999 with a zeroed time string instead of the
            // real score time.
            scriptManagerNormalVS.PlayerEnd(playerNr, 999999, "00:00:00");
            timerTextWynik.text = "00:00:00";
            cameraScript.t1 = 0;
        }
        else if (scriptManagerNormalCoop != null)
        {
            if (CheckPointMulti.instance != null)
            {
                // With a checkpoint present the player respawns there. The die flag is cleared so
                // later hits count again, and the camera's destrPlayer is decremented.
                transform.position = CheckPointMulti.instance.transform.position;
                SaveData.staUseGameData.playerData[playerNr - 1].isPlayerDie = false;
                gameObject.SetActive(true);
                playerNickCanvas.SetActive(true);
                cameraScript.t1 = 0;
                cameraScript.destrPlayer -= 1;
            }
            else {
                // Without a checkpoint the player is pushed to z 1000 and made Static, and it
                // stays there until EnablePlayer makes it Dynamic.
                transform.position = new Vector3(transform.position.x, transform.position.y, 1000);
                rb.bodyType = RigidbodyType2D.Static;
                cameraScript.t1 = 0;
            }

            scriptManagerNormalCoop.PlayerEnd(playerNr, 0, "00:00:00",true);
            timerTextWynik.text = "00:00:00";
        }
        yield return null;
    }

    public IEnumerator GameWin()
    {

        playerNickCanvas.SetActive(false);
        SaveData.staUseGameData.playerData[playerNr - 1].isPlayerEnd = true;

        timerTextWynik.text = "" + minutes + ":" + seconds + ":" + setne;
        

        if (scriptManagerNormalVS != null)
        {
            scriptManagerNormalVS.PlayerEnd(playerNr, scoreTime, timerText.text);
        }
        else if (scriptManagerNormalCoop != null)
        {
            scriptManagerNormalCoop.PlayerEnd(playerNr, scoreTime, timerText.text,false);
        }

        // cameraScript is assigned only when normalMulti is set, so this win path expects that
        // flag.
        cameraScript.t1 = 0;
        anim.SetInteger("State", 6);
        Destroy(gameObject);
        yield return null;

    }

    private void InputAssign()
    {
        // For example, an inputChoose of 2 gives "Horizontal2" and "Jump2", and those axes must
        // exist in the Input Manager.
        inpHorizontal = "Horizontal" + SaveData.staUseGameData.playerData[playerNr-1].inputChoose;
        inpJump = "Jump" + SaveData.staUseGameData.playerData[playerNr - 1].inputChoose;
    }

    private void CountTime()

    {

        // timer holds the part of the current second and resets on each rollover, while scoreTime
        // keeps running as the total sent to managers.
        timer += Time.deltaTime;

        scoreTime += Time.deltaTime;

        // For example, a timer of 0.42 gives setne 42 and the text "0:0:42"; the floats print
        // without zero padding.
        setne = Mathf.Round((timer) * 100);



        // The rollover uses the rounded value, so a timer of 0.995 already counts as a full
        // second.
        if (setne >= 100)
        {

            seconds++;

            timer = 0;

        }



        if (seconds == 60)
        {

            minutes++;

            seconds = 0;

        }

        timerText.text = "" + minutes + ":" + seconds + ":" + setne;

    }

    public void WalkLeft()
    {
        // Sets speed directly and mirrors the sprite by negating scale x, in the same way Flip
        // does.
        speed = -speedX;
        if (facingRight)
        {
            facingRight = !facingRight;
            Vector3 playerScale = transform.localScale;
            playerScale.x = -playerScale.x;
            transform.localScale = playerScale;

        }
    }

    public void WalkRight()
    {
        speed = speedX;
        if (!facingRight)
        {
            facingRight = !facingRight;
            Vector3 playerScale = transform.localScale;
            playerScale.x = -playerScale.x;
            transform.localScale = playerScale;
        }
    }
    public void StopMoving()
    {
        speed = 0;
    }

    public void Jump2()
    {
        // Rechecks the ground here so that a call from outside Update also sees a fresh state.
        isGrounded = Physics2D.OverlapCircle(grounder.transform.position, radius, ground);
        if (isGrounded)
        {
            liczSkok = 0;
        }
        else if (liczSkok < 2)
        {
            // Being airborne without having jumped, for example after walking off a ledge, counts
            // as the first jump, which leaves only the double jump.
            liczSkok = 1;
        }

        if (liczSkok == 0)
        {
            audioPlayer.Play();
            // The horizontal speed becomes zero until MovePlayer restores it on the next physics
            // step.
            rb.velocity = new Vector3(0, jumSpeedY, 0);

            liczSkok = 1;
        }
        else if (liczSkok == 1)
        {

            // At count 2 neither branch runs, so a third press in the air does nothing.
            audioPlayer.Play();
            rb.velocity = new Vector3(0, jumTwoSpeedY, 0);
            liczSkok = 2;
        }
    }

    private void GravityModify()
    {
        if (gravityModify)
        {
            if (!isGrounded)
            {
                timeModyfier += Time.deltaTime;
            }
            else
            {
                timeModyfier = 0;
            }

            // Gravity grows with airtime as 1 + airtime / 3.5, so after 1.75 seconds in the air
            // gravityScale is 1.5. Touching ground resets it to 1.
            GetComponent<Rigidbody2D>().gravityScale = 1 + timeModyfier / 3.5f;
        }
    }
}
