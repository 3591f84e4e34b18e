/*
 * Local-input controller for a networked 2D player. Start names and tags the avatar after its
 * Photon owner, records the name in that owner's SaveData slot, and removes this component from
 * avatars owned by other clients. Update reads the configured input axes, jumps through Jump2 and
 * sets speed, which FixedUpdate applies as velocity along with a gravity scale that grows with
 * airtime. The Walk and StopMoving methods set speed directly. GameWin marks the player finished
 * and hands its time to the VS or coop manager before destroying the avatar.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerManagerNetwork1 : Photon.MonoBehaviour
{

    public bool normalMulti;

    public float speedX;
    public float jumSpeedY,jumTwoSpeedY;

    public Transform grounder;
    public float radius;
    public LayerMask ground;

    private bool facingRight;
    public float speed;
    private Animator anim;
    private Rigidbody2D rb;
    private AudioSource audioPlayer;
    private AudioClip jump;


    // modyfikacja grawitacji
    private float timeModyfier;
    private bool isGrounded = true;

    // nr gracza
   public int playerNr;

    // skrypt managera
    public ManagerMultiEndlessCoop scriptManagerCoop;
    public ManagerMultiEndlessRun scriptManagerRun;
    public ManagerMultiNormalVS scriptManagerNormalVS;
    public ManagerMultiNormalCoop scriptManagerNormalCoop;

    public GameObject cameraPlayer;

    private GameObject checkPoint;

    public string inpHorizontal = "Horizontal";
    public string inpJump = "Jump";

    private PhotonView m_PhotonView;
    public Text name;   

    // Use this for initialization
    void Start()
    {
        m_PhotonView = GetComponent<PhotonView>();

        name.text = m_PhotonView.owner.NickName;
        // Tags become Player1, Player2 and so on from the owner's actor number, which, minus one,
        // also indexes playerData.
        transform.tag = "Player" + m_PhotonView.OwnerActorNr;

        SaveData.staUseGameData.playerData[m_PhotonView.OwnerActorNr - 1].playerName = m_PhotonView.owner.NickName;

        playerNr = m_PhotonView.OwnerActorNr;

        // Destroy(this) removes only this component, and Unity performs it at the end of the
        // frame, so the rest of Start still runs for remote avatars.
        if (!m_PhotonView.isMine)
        {
            Destroy(this);
        }     

        anim = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();
        audioPlayer = GetComponent<AudioSource>();
        facingRight = true;
        if (m_PhotonView.isMine) StartEndlessNetwork.instance.scrollingObject.player = GetComponent<Transform>();

        if (normalMulti)
        {
            checkPoint = GameObject.Find("CHECKPOINT");
        }

        // Clears the die and end flags in this player's slot at spawn.
        SaveData.staUseGameData.playerData[playerNr - 1].isPlayerDie = false;
        SaveData.staUseGameData.playerData[playerNr - 1].isPlayerEnd = false;

    }

    void FixedUpdate()
    {
        MovePlayer(speed);
        GravityModify();
    }

    // Update is called once per frame
    void Update()
    {
        isGrounded = Physics2D.OverlapCircle(grounder.transform.position, radius, ground);
        if (isGrounded)
        {
            liczSkok = 0;
        }

        if (Input.GetButtonDown(inpJump))
        {           
            Jump2();
        }

        // For digital keys GetAxisRaw gives -1, 0 or 1, so speed snaps to -speedX, 0 or speedX
        // with no easing.
        speed = Input.GetAxisRaw(inpHorizontal) * speedX;

        Flip();
    }
    /// <summary>
    /// Sets State 3 in the air, 2 when running and 0 when idle, then applies speed with the
    /// vertical velocity untouched.
    /// </summary>
    void MovePlayer(float playerSpeed)
    {
        if (isGrounded == false)
        {
            anim.SetInteger("State", 3);
        }
        if (playerSpeed != 0 & isGrounded == true)
        {
            anim.SetInteger("State", 2);
        }
        if (playerSpeed == 0 & isGrounded == true)
        {
            anim.SetInteger("State", 0);
        }
        rb.velocity = new Vector3(speed, rb.velocity.y, 0);
    }

    // w prawo w lewo
    void Flip()
    {
        if (rb.velocity.x > 0.2f)
        {
            Vector3 temScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
            transform.localScale = temScale;
            name.transform.localScale = new Vector3(0.05f, name.transform.localScale.y, 1);
        }
        else if (rb.velocity.x < -0.2f)
        {
            Vector3 temScale = new Vector3(-Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
            transform.localScale = temScale;
            name.transform.localScale = new Vector3(-0.05f, name.transform.localScale.y, 1);
        }
    }   

    /// <summary>
    /// RPC that each receiving client runs to destroy, locally, the object with the given
    /// PhotonView ID.
    /// </summary>
    [PunRPC]
    void DestroyNet(int viewId)
    {
        Destroy(PhotonView.Find(viewId).gameObject);
    }

    public void GameLose()
    {
        print("lose" + playerNr);
    }
    /// <summary>
    /// Writes minutes:seconds:setne into the result text and passes scoreTime and the timer text to
    /// whichever manager is assigned, VS before coop, then destroys the whole avatar.
    /// </summary>
    public void GameWin()
    {        
        SaveData.staUseGameData.playerData[playerNr - 1].isPlayerEnd = true;
        timerTextWynik.text = minutes + ":" + seconds + ":" + setne;
        
        if(scriptManagerNormalVS != null)
        {
            scriptManagerNormalVS.PlayerEnd(playerNr, scoreTime, timerText.text);
        }
        else
        if (scriptManagerNormalCoop != null)
        {
            scriptManagerNormalCoop.PlayerEnd(playerNr, scoreTime, timerText.text, false);
        }

        Destroy(this.gameObject);
    }
    
    void InputAssign()
    {
        // Appends the player's inputChoose value to the axis names; a value of 2 gives Horizontal2
        // and Jump2, which must exist as Input Manager axes.
        inpHorizontal = "Horizontal" + SaveData.staUseGameData.playerData[playerNr - 1].inputChoose;
        inpJump =  "Jump" + SaveData.staUseGameData.playerData[playerNr - 1].inputChoose;
    }

    public Text timerText, timerTextWynik;
    private float timer;
    private float scoreTime;
    private float setne = 0;
    private float seconds = 0;
    private float minutes = 0;
    
    /// <summary>
    /// timer holds the fraction of the current second and scoreTime the running total. setne is
    /// timer in hundredths: 0.996 rounds to 100, which adds a second and sets timer back to 0, and
    /// 60 seconds roll over into a minute.
    /// </summary>
    void CountTime()
    {
        timer += Time.deltaTime;
        scoreTime += Time.deltaTime;

        setne = Mathf.Round(timer * 100);

        if (setne >= 100)
        {
            seconds += 1;
            timer = 0;
        }
        if (seconds == 60)
        {
            minutes += 1;
            seconds = 0;
        }       

        timerText.text = minutes + ":" + seconds + ":" + setne;
    }
   

    /// <summary>
    /// facingRight tracks the facing, so the x scale is negated only when the direction changes.
    /// </summary>
    public void WalkLeft()
    {
        speed = -speedX;
        if (facingRight)
        {
            facingRight = !facingRight;
            Vector3 temScale = transform.localScale;
            temScale.x = -temScale.x;
            transform.localScale = temScale;

        }
    }
    public void WalkRight()
    {
        speed = speedX;
        if (!facingRight)
        {
            facingRight = !facingRight;
            Vector3 temScale = transform.localScale;
            temScale.x = -temScale.x;
            transform.localScale = temScale;

        }
    }
    public void StopMoving()
    {
        speed = 0;
    }

    int liczSkok = 0;
    /// <summary>
    /// A press on the ground gives jumSpeedY, an airborne press with liczSkok below 2 gives
    /// jumTwoSpeedY, and further presses do nothing until the ground check resets the count.
    /// </summary>
    public void Jump2()
    {
        isGrounded = Physics2D.OverlapCircle(grounder.transform.position, radius, ground);

        if (isGrounded == true)
        {
            liczSkok = 0;
        }
        else
        {
            if (liczSkok < 2)
            {
                liczSkok = 1;
            }
        }

        if (liczSkok == 0)
        {
            audioPlayer.Play();
            rb.velocity = new Vector3(0, jumSpeedY, 0);
            liczSkok = 1;
        }
        else
        {
            if (liczSkok == 1)
            {
                audioPlayer.Play();
                rb.velocity = new Vector3(0, jumTwoSpeedY, 0);
                liczSkok = 2;
            }
        }
    }

  

    /// <summary>
    /// Gravity scale is 1 on the ground and grows by 1 for every 3.5 s of airtime.
    /// </summary>
    void GravityModify()
    {
        if (!isGrounded)
        {
            timeModyfier += Time.deltaTime;
        }
        else
        {
            timeModyfier = 0f;
        }
        GetComponent<Rigidbody2D>().gravityScale = 1 + timeModyfier / 3.5f;
    }
}
