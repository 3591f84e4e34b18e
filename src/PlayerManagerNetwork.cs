/*
 * Drives the local player's 2D character in networked play. It reads horizontal input, applies it
 * as Rigidbody2D velocity in the physics step, handles single and double jumps, sets the animator
 * State, mirrors the sprite and name label, and reports a loss or win to the active mode manager.
 * Awake picks a mode flag from the saved mode and style IDs, and PlayerLoseGame and PlayerWinGame
 * branch on those flags to write Photon player properties and notify the matching manager. Update
 * computes speed and FixedUpdate applies it, while liczSkok carries the jump count between Jump
 * and the ground check. The winterPlayer variant replaces instant speed with acceleration and a
 * sliding stop.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PlayerManagerNetwork : MonoBehaviour
{
    /// <summary>
    /// Set in Update and applied in FixedUpdate; on the winterPlayer path it persists between
    /// frames and carries momentum.
    /// </summary>
    [HideInInspector]
    public float speed;
    public float speedX;
    public float jumSpeedY, jumTwoSpeedY;

    /// <summary>
    /// Awake sets one of these four, and the win and loss methods test them in the order
    /// endlessCoop, endlessVS, normalVS, normalCoop.
    /// </summary>
    public bool endlessCoop;
    public bool endlessVS;
    public bool normalCoop;
    public bool normalVS;

    public Transform grounder;
    public float radius;
    public LayerMask ground;

    private Animator anim;
    private Rigidbody2D rb;
    private AudioSource audioPlayer;
    private AudioClip jump;

    // modyfikacja grawitacji
    private float timeModyfier;
    /// <summary>
    /// When false, GravityModify leaves gravityScale untouched.
    /// </summary>
    [Tooltip("Opcja dla astro, brak grawitacji")]
    public bool gravityModify = true;
    /// <summary>
    /// Refreshed in Update and in Jump by a circle overlap at grounder.
    /// </summary>
    private bool isGrounded = true;

    private CameraResizeFollow cameraScript;

    [HideInInspector]
    public GameObject checkPoint;

    private Text nameUp;

    private PhotonView mPhotonView;

    private bool playerDie;

    private PlayerNetOptions myPlayerOptionsScript;

    /// <summary>
    /// When true, Update takes the second branch, where speed changes only by being zeroed in the
    /// air with no input, and Jump does nothing.
    /// </summary>
    public bool stop;

    [Header ("Opcje dla wintera")]
    public bool winterPlayer;
    public float acceleration;
    public float stopSlide = 4f;

    /// <summary>
    /// Set when grounded with no input; MovePlayer then eases speed toward zero instead of cutting
    /// it off.
    /// </summary>
    private bool stopPlayer;
    private float pressedKey;

    void Awake()
    {      
      // modeID 0 with gameStyleID 0 gives endlessVS and any other style gives normalVS; a nonzero
      // modeID gives endlessCoop or normalCoop by the same style test.
      if(SaveData.staUseGameData.modeID == 0) // multiplayer mode
        {
            if(SaveData.staUseGameData.gameStyleID == 0)
            {
                endlessVS = true;
            }
            else
            {
                normalVS = true;
            }
        }
        else // coop mode
        {
            if (SaveData.staUseGameData.gameStyleID == 0)
            {
                endlessCoop = true;
            }
            else
            {
                normalCoop = true;
            }
        }
    }

    private void OnEnable()
    {
        playerDie = false;
        // Re-enabling the component, as PlayerNetOptions.Start does for a late spawn, points the
        // camera back at this avatar; CameraFollow.instance must already exist.
        CameraFollow.instance.cel = this.gameObject;
        CameraFollow.instance.smoothOn = false;
    }

    public void EnablePlayer()
    {
        playerDie = false;
        CameraFollow.instance.cel = this.gameObject;
        CameraFollow.instance.smoothOn = false;
        // Unlike OnEnable, this also restores a Dynamic body, undoing the Static body set when a
        // normalCoop player is out.
        rb.bodyType = RigidbodyType2D.Dynamic;
    }

    // Use this for initialization
    void Start()
    {
        mPhotonView = GetComponent<PhotonView>();
        myPlayerOptionsScript = GetComponent<PlayerNetOptions>();
        anim = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();
        audioPlayer = GetComponent<AudioSource>();
        // Flip scales this label, so PlayerNetOptions must be on the same object and have
        // nameUpPlayer assigned.
        nameUp = GetComponent<PlayerNetOptions>().nameUpPlayer;
       
    }

    /// <summary>
    /// Velocity and gravity are written in the physics step, using the speed from the latest
    /// Update.
    /// </summary>
    void FixedUpdate()
    {
        MovePlayer(speed);
        GravityModify();

    }

    /// <summary>
    /// Jump counter: 0 on the ground, 1 after the first jump, 2 after the double jump; it resets
    /// whenever the ground check succeeds.
    /// </summary>
    int liczSkok = 0;
    // Update is called once per frame
    void Update()
    {
        isGrounded = Physics2D.OverlapCircle(grounder.transform.position, radius, ground);
        
        if (isGrounded)
        {       
            liczSkok = 0;
        }

        // The normal path sets speed straight from input, so releasing the key stops the player at
        // once.
        if (winterPlayer == false && stop == false)
        {
            speed = InputManagerNet.instance.Horizontal() * speedX;
        }
        else
        {
            pressedKey = InputManagerNet.instance.Horizontal();

            if (pressedKey == 0)
            {
                if(isGrounded == true)
                {
                    // On the ground the slide is handled in MovePlayer through stopPlayer; in the
                    // air, releasing input drops horizontal speed to zero.
                    stopPlayer = true; 
                }
                else
                {
                    speed = 0f;
                }
            }
            else
            {
                stopPlayer = false;

                if (isGrounded == true)
                {
                    // Acceleration adds while speed is within speedX, so it can overshoot by one
                    // step, and always against the current direction, so the player can turn.
                    // Example: acceleration 10 at 60 frames a second adds about 0.17 per frame and
                    // reaches a speedX of 5 in about 30 frames.
                    if(Mathf.Abs(speed) <= speedX || speed * pressedKey < 0)
                    {
                        if(stop == false)
                        speed += pressedKey* Time.deltaTime * acceleration;
                    }
                }
                else
                {
                    if (stop == false)
                    speed = pressedKey * speedX;
                }
            }
        }
      
        Flip();
    }
    void MovePlayer(float playerSpeed)
    {
        // State values set here: 0 idle, 2 running, 3 airborne with fewer than two jumps, 4 after
        // the double jump. Later checks overwrite earlier ones within the same call.
        if (isGrounded == false)
        {
            if(liczSkok > 1)
            {
                anim.SetInteger("State", 4);
            }
            else
            {
                anim.SetInteger("State", 3);
            }
        }
        // The non-short-circuit & evaluates both sides; for bools the result is the same as &&.
        if (playerSpeed != 0 & isGrounded == true)
        {
            anim.SetInteger("State", 2);
        }
        if (winterPlayer == false)
        {
            if (playerSpeed == 0 & isGrounded == true)
            {
                anim.SetInteger("State", 0);
            }
        }
        else
        {
            if(stopPlayer == true)
            {
                if(isGrounded == true)
                {
                    anim.SetInteger("State", 0);
                }
                // Lerps the x velocity toward zero by stopSlide times the step each physics step.
                // With stopSlide 4 and a 0.02 s step, 92% of the speed is kept each step, so 5
                // falls to 4.6 and then to about 4.23.
                speed = Vector2.Lerp(new Vector2(rb.velocity.x, rb.velocity.y), new Vector2(0, rb.velocity.y), stopSlide * Time.deltaTime).x;
            }

        }
        // Vertical velocity is kept, so gravity and jumps are not affected.
        rb.velocity = new Vector3(speed, rb.velocity.y, 0);
       
    }

    /// <summary>
    /// Kept as a field so that when Flip changes nothing, the facing it published last is published
    /// again.
    /// </summary>
    Vector3 vTempScale;

    // w prawo w lewo
    void Flip()
    {
        // Velocities between -0.2 and 0.2 leave the facing unchanged.
        if (rb.velocity.x > 0.2f)
        {
            vTempScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
            transform.localScale = vTempScale;
            // The label's x scale takes the facing sign at a fixed size of 0.05.
            nameUp.transform.localScale = new Vector3(0.05f, nameUp.transform.localScale.y, 1);
        }       
         else if (rb.velocity.x < -0.2f)
        {
            vTempScale = new Vector3(-Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
            transform.localScale = vTempScale;
            nameUp.transform.localScale = new Vector3(-0.05f, nameUp.transform.localScale.y, 1);
        }

        // PlayerNetOptions reads this static copy to give an avatar spawned after the game has
        // started the same facing.
        GamePhotonManager.temScalePlayer = vTempScale;
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        // Touching GROUND or WAVE ends the run; playerDie stops a second contact from reporting
        // again.
        if (other.collider.tag == "GROUND" || other.gameObject.tag == "WAVE")
        {
            if (!playerDie)
                PlayerLoseGame();
        }
        else
        {
            if (winterPlayer && other.gameObject.tag == "SNOWBOX")
            {   
                // Endless modes spawn a flash effect locally and destroy the box after 0.2 s;
                // other modes leave the removal to SnowBoxNet.
                if (endlessCoop || endlessVS)
                {
                    Instantiate(Resources.Load("Prefab/SnowBoxFlashNet"), other.transform.position, Quaternion.identity);
                    Destroy(other.gameObject, 0.2f);
                }
                else
                {
                    other.gameObject.GetComponent<SnowBoxNet>().DestroyBox();
                }
                
            }
        }
    }

   

    void OnTriggerEnter2D(Collider2D other)
    {
          // A GROUND trigger counts as a loss and a SIGNLVL trigger as a win, each only while
          // playerDie is false.
          if (other.gameObject.tag == "GROUND")
        {
            if (!playerDie)
                PlayerLoseGame();
        }
        else
          if (other.gameObject.tag == "SIGNLVL")
        {
            if (playerDie == false)
                PlayerWinGame();
        }
    }

    void PlayerLoseGame()
    {
        if (endlessCoop)
        {
            ManagerNetworkEndlessCoop.instance.PlayerEnd();
        }
        else
        if (endlessVS)
        {
            ManagerNetworkEndlessVs.instance.PlayerEnd();
        }
        else
        if (normalVS)
        {
            // normalVS pauses the timer and reports a time of 0 with playerEnd before the manager
            // is told.
            LevelTimerNet.instance.paused = true;
            
            float time = 0;

            //tworzemy słownik na nasze dane
            ExitGames.Client.Photon.Hashtable ht = new ExitGames.Client.Photon.Hashtable();
            ht.Add("time", time);
            ht.Add("playerEnd", true);
            //metoda która przypisuje słownik player properies
            PhotonNetwork.player.SetCustomProperties(ht);
            ManagerNetworkNormalVS.instance.PlayerEnd();
        }
        else
        if (normalCoop)
        {
            // playerDie is raised first so contacts during the respawn do not re-enter. If a
            // checkpoint exists, the player loses points, moves to it and returns before any
            // end-of-game step.
            playerDie = true;

            ScoreCount.instance.LosePoin(); // tracimy zetony! 

            if (CheckpointNet.instance != null)
            {                
              this.transform.position = CheckpointNet.instance.transform.position;
              playerDie = false;
              return;
            }

            // With no checkpoint, the avatar explodes on every client without being hidden, moves
            // to z 1000 and is frozen as Static; playerLose marks this finish as a loss in the
            // shared properties.
            myPlayerOptionsScript.GameEndPun(false, true);
            this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, 1000);
            rb.bodyType = RigidbodyType2D.Static;
            
            float time = 0;

            //tworzemy słownik na nasze dane
            ExitGames.Client.Photon.Hashtable ht = new ExitGames.Client.Photon.Hashtable();
            ht.Add("time", time);
            ht.Add("playerEnd", true);
            ht.Add("playerLose", true);
            //metoda która przypisuje słownik player properies
            PhotonNetwork.player.SetCustomProperties(ht);
            ManagerNetworkNormalCoop.instance.PlayerEnd();
        }
       

        // Reached in every case except a checkpoint respawn. It blocks further input through
        // InputManagerNet and sets the static playerDie that PlayerNetOptions.Awake checks for
        // later spawns.
        CameraFollow.instance.smoothOn = true;

        playerDie = true;
        InstantiatePlayerNet.playerDie = true;
        InputManagerNet.instance.enabled = false;

        anim.SetInteger("State", 0);              

        // normalCoop already sent its explosion without hiding the avatar; other modes explode and
        // deactivate the avatar on all clients here.
        if (normalCoop == false)
        {
            myPlayerOptionsScript.GameEndPun(true, true);
        }
       
    }

    void PlayerWinGame()
    {
        if (endlessCoop)
        {
            ManagerNetworkEndlessCoop.instance.PlayerEnd();
        }
        else
        if (endlessVS)
        {
            ManagerNetworkEndlessVs.instance.PlayerEnd();
        }
        else
        if (normalVS)
        {
            LevelTimerNet.instance.paused = true;

            // Packs the timer as minutes*10000 + seconds*100 + setne, so 1 minute, 23 seconds and
            // setne 45 give 12345.
            float time = LevelTimerNet.instance.minutes * 10000 + LevelTimerNet.instance.seconds * 100 + LevelTimerNet.instance.setne;

            //tworzemy słownik na nasze dane
            ExitGames.Client.Photon.Hashtable ht = new ExitGames.Client.Photon.Hashtable();
            ht.Add("time", time);
            ht.Add("playerEnd", true);
            //metoda która przypisuje słownik player properies
            PhotonNetwork.player.SetCustomProperties(ht);
            ManagerNetworkNormalVS.instance.PlayerEnd();
        }
        else
        if (normalCoop)
        {
            // Unlike normalVS, the coop branch does not pause the timer here.
            float time = LevelTimerNet.instance.minutes * 10000 + LevelTimerNet.instance.seconds * 100 + LevelTimerNet.instance.setne;
            //tworzemy słownik na nasze dane
            ExitGames.Client.Photon.Hashtable ht = new ExitGames.Client.Photon.Hashtable();
            ht.Add("time", time);
            ht.Add("playerEnd", true);
            //metoda która przypisuje słownik player properies
            PhotonNetwork.player.SetCustomProperties(ht);
            ManagerNetworkNormalCoop.instance.PlayerEnd();
        }
      

        CameraFollow.instance.smoothOn = true;

        playerDie = true;
        // Setting the static playerEnd makes PlayerNetOptions.Awake deactivate any avatar spawned
        // later on this client.
        InstantiatePlayerNet.playerEnd = true;

        anim.SetInteger("State", 0);

        // lose true and boom false hide the avatar on all clients without an explosion; disabling
        // this component then stops Update and FixedUpdate.
        GetComponent<PlayerNetOptions>().GameEndPun(true, false);

        this.enabled = false;
    }

    // Jump Button;

    public void Jump()    
    {
        if (!stop)
        {
            // Jump rechecks the ground itself rather than relying on the value from the last
            // Update.
            isGrounded = Physics2D.OverlapCircle(grounder.transform.position, radius, ground);

            if (isGrounded == true)
            {
                liczSkok = 0;
                print("jump0");
            }
            else
            {
                // Airborne without having jumped, as after walking off a ledge, liczSkok becomes
                // 1, so only the jumTwoSpeedY jump is left; after a double jump it stays 2 and the
                // press does nothing.
                if (liczSkok < 2)
                {
                    print("jump1");
                    liczSkok = 1;
                }
            }

            if (liczSkok == 0)
            {
                audioPlayer.Play();
                // Horizontal velocity is zeroed for this moment; MovePlayer applies speed again on
                // the next physics step.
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
    }
  

    void GravityModify()
    {
        if(gravityModify == true)
        {
        if (!isGrounded)
        {
            timeModyfier += Time.deltaTime;
        }
        else
        {
            timeModyfier = 0f;
        }
        // Gravity grows linearly with airtime: 1.75 s in the air gives a scale of 1.5 and 3.5 s
        // gives 2, and landing resets it to 1.
        GetComponent<Rigidbody2D>().gravityScale = 1 +  timeModyfier/3.5f;
        }
    }
}
