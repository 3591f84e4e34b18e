/*
 * Drives one multiplayer player with the same input, movement, double jump, mirroring and clock
 * logic as the first controller, keyed by playerNr into SaveData.staUseGameData.playerData. When
 * normalMulti is set, Start finds the camera and the CHECKPOINT object by name, and it clears the
 * die and end flags a second time. A loss waits for the end of the frame and then deactivates the
 * player. In normal coop, a checkpoint that is switched on reactivates the player, and OnEnable
 * shows the nickname again. A win runs at once as a plain method.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerManagerMultiAstro : MonoBehaviour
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
    private float timeModyfier = 0;
    public int playerNr;
    public string inpHorizontal = "Horizontal", inpJump = "Jump";
    public ManagerMultiEndlessCoop scriptManagerCoop;
    public ManagerMultiEndlessRun scriptManagerRun;
    public ManagerMultiNormalVS scriptManagerNormalVS;
    public ManagerMultiNormalCoop scriptManagerNormalCoop;
    private GameObject checkPoint;
    private CameraResizeFollow cameraScript;
    public GameObject playerNickCanvas;
    private int i;

    int liczSkok = 0;
    public GameObject boom;

    public Text timerText, timerTextWynik;
    private float timer;
    private float scoreTime;
    private float setne, seconds, minutes;

    /// <summary>
    /// Runs on every activation, including the reactivation in GameLose after a checkpoint respawn,
    /// so the nickname reappears there without an explicit call.
    /// </summary>
    private void OnEnable()
    {
        playerNickCanvas.SetActive(true);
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
            // These objects are found by name, so the scene needs objects called exactly "Main
            // Camera" and "CHECKPOINT" that carry the expected components.
            cameraScript = GameObject.Find("Main Camera").GetComponent<CameraResizeFollow>();
            checkPoint = GameObject.Find("CHECKPOINT");
            
        }
        SaveData.staUseGameData.playerData[playerNr - 1].isPlayerDie = false;
        SaveData.staUseGameData.playerData[playerNr - 1].isPlayerEnd = false;

    }

    void FixedUpdate()
    {
        MovePlayer(speed);
    }

    void Update()
    {
        CountTime();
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

        // Replaces only the x velocity and keeps y from gravity and jumps.
        rb.velocity = new Vector3(speed, rb.velocity.y, 0);
    }

    private void Flip()
    {
        // The sprite flips only when the sign of speed disagrees with the facing, so zero speed
        // keeps the current facing.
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
        if (other.collider.tag == "GROUND" || other.gameObject.tag == "WAVE")
        {
            // The isPlayerDie check lets only the first GROUND or WAVE contact start GameLose.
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
            // GameWin is a plain method, so it finishes inside this callback, and isPlayerEnd
            // keeps later SIGNLVL entries from repeating it.
            if (!SaveData.staUseGameData.playerData[playerNr - 1].isPlayerEnd)
            {
                GameWin();
            }
        }
    }

    void RestartLevel()
    {
        Application.LoadLevel(Application.loadedLevel);
    }

    public IEnumerator GameLose()
    {
        Instantiate(boom, gameObject.transform.position, Quaternion.identity);
        // Set before the wait so a second GROUND or WAVE contact cannot start another GameLose.
        SaveData.staUseGameData.playerData[playerNr - 1].isPlayerDie = true;
        anim.SetInteger("State", 0);

        // The player stays active for the rest of this frame and is switched off only after the
        // wait.
        yield return new WaitForEndOfFrame();

        // After deactivation the coroutine stops at its next yield, but the statements before that
        // yield still run, including the manager report.
        gameObject.SetActive(false);
        playerNickCanvas.SetActive(false);

        // Freezes the clock into the result text before the versus or coop branch overwrites it
        // with zeros.
        timerTextWynik.text = "" + minutes + ":" + seconds + ":" + setne;


        // The first non-null manager reference, checked in the order run, endless coop, normal
        // versus, normal coop, decides the mode.
        if (scriptManagerRun != null)
        {
            scriptManagerRun.PlayerEnd(playerNr, scoreTime, timerText.text);

        }
        else if (scriptManagerCoop != null)
        {
            scriptManagerCoop.PlayerEnd(playerNr);
        }
        else if (scriptManagerNormalVS != null)
        {
            // A versus loss is reported as 999999 with a zeroed time instead of the real score
            // time.
            scriptManagerNormalVS.PlayerEnd(playerNr, 999999, "00:00:00");

            timerTextWynik.text = "00:00:00";
            cameraScript.t1 = 0;
        }
        else if (scriptManagerNormalCoop != null)
        {
            // The CHECKPOINT object's checkPointOn decides the respawn. When it is on, the player
            // moves there and is reactivated, which calls OnEnable, and the die flag is cleared so
            // it can be hit again.
            if (checkPoint.GetComponent<CheckPointMulti>().checkPointOn)
            {
                transform.position = checkPoint.transform.position;
                SaveData.staUseGameData.playerData[playerNr - 1].isPlayerDie = false;
                gameObject.SetActive(true);
                cameraScript.t1 = 0;
                cameraScript.destrPlayer -= 1;
            }
            else
            {
                // With the checkpoint off, the player stays inactive and only the camera's t1 is
                // reset.
                cameraScript.t1 = 0;
            }

            // Coop losses pass a zero score and true, while GameWin passes the real time and
            // false.
            scriptManagerNormalCoop.PlayerEnd(playerNr, 0, "00:00:00", true);
            timerTextWynik.text = "00:00:00";
        }
        yield return null;
    }

    /// <summary>
    /// Marks the player as finished and freezes the clock text. It then reports scoreTime and the
    /// shown clock to the versus or normal coop manager, and destroys the object at the end of the
    /// frame.
    /// </summary>
    public void GameWin()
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
            scriptManagerNormalCoop.PlayerEnd(playerNr, scoreTime, timerText.text, false);
        }

        // cameraScript is assigned only when normalMulti is set, so this path expects that flag.
        cameraScript.t1 = 0;

        Destroy(gameObject);

    }

    private void InputAssign()
    {
        // For example, an inputChoose of 2 gives the axis names "Horizontal2" and "Jump2".
        inpHorizontal = "Horizontal" + SaveData.staUseGameData.playerData[playerNr - 1].inputChoose;
        inpJump = "Jump" + SaveData.staUseGameData.playerData[playerNr - 1].inputChoose;
    }

    private void CountTime()

    {

        // timer resets on each rollover, while scoreTime keeps the total that is sent to managers.
        timer += Time.deltaTime;

        scoreTime += Time.deltaTime;

        // For example, a timer of 0.42 gives setne 42 and the text "0:0:42"; a timer of 0.995
        // rounds to 100 and already counts as a full second.
        setne = Mathf.Round((timer) * 100);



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
        // Sets speed directly and mirrors the sprite by negating scale x, as Flip does.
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
            // Being airborne without a jump, for example after walking off a ledge, counts as the
            // first jump, which leaves only the double jump.
            liczSkok = 1;
        }

        if (liczSkok == 0)
        {
            audioPlayer.Play();
            // Horizontal speed is zeroed until MovePlayer restores it on the next physics step.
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
