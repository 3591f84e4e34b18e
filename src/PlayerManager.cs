/*
 * Moves the 2D runner character. Update reads the ground check, the Jump button and the Horizontal
 * axis, except on mobile, where WalkLeft, WalkRight and StopMoving set speed instead. FixedUpdate
 * applies speed to the Rigidbody2D, sets the animator State and raises gravity while the player is
 * airborne. Touching GROUND or WAVE runs GameLose; the SIGNLVL trigger ends the level, shows
 * EndLevelUI and adds the level's apples to the saved profile.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerManager : MonoBehaviour
{
	public static PlayerManager instance;
	public float speedX; //prędkość chodzenia w poziomie
	public float jumSpeedY;
	public float jumTwoSpeedY;
	public Transform grounder; // wykrywanie czy jest na ziemi
	public float radius; // promien object na ziemi
	public LayerMask ground; // wykrywana warstwa
	private bool facingRight; // w którą strone patrzy
	public float speed;
	private Animator anim;
	private Rigidbody2D rb;
	private AudioSource audioPlayer;
	private AudioClip jump;

	[Tooltip("Opcja dla astro, brak grawitacji")]
	public bool gravityModify = true;
	private float timeModyfier;
	
	private bool finished;

	private bool isGrounded = true;
	private int liczSkok;

	private Vector3 vTempScale;

	public GameObject Blob;
	public GameObject BlobText;

	public GameObject EndLevelUI;

	public GameObject boom;


	private void Awake()
	{
		instance = this;
	}

	void Start()
	{
		anim = GetComponent<Animator>();
		rb = GetComponent<Rigidbody2D>();
		audioPlayer = GetComponent<AudioSource>();

		facingRight = true;
	}

	public void EnablePlayer()
	{
		facingRight = true;
		CameraFollow.instance.cel= this.gameObject;
		rb.bodyType = RigidbodyType2D.Dynamic;

	}

	void FixedUpdate()
	{
		MovePlayer(speed);
		GravityModify();
	}

	void Update()
	{
		if (!finished)
		{

			// The player counts as standing when any collider on the ground layers lies within
			// radius of grounder; landing resets the jump count.
			isGrounded = Physics2D.OverlapCircle(grounder.transform.position, radius, ground);

			if (isGrounded)
				liczSkok = 0;

			if (!Application.isMobilePlatform) speed = Input.GetAxisRaw("Horizontal") * speedX;

			Flip();


			if (Input.GetButtonDown("Jump"))
			{
				Jump2();
			}
		
		}
	}


	void MovePlayer(float playerSpeed)
	{
		// State 4 means airborne after a second jump, 3 means any other airborne frame, 2 means
		// running on the ground and 0 means idle on the ground.
		if (!isGrounded)
		{
			if (liczSkok > 1)
				anim.SetInteger("State", 4);

			else
				anim.SetInteger("State", 3);
		}

		if (playerSpeed != 0 & isGrounded)
			anim.SetInteger("State", 2);

		if (playerSpeed == 0 & isGrounded)
			anim.SetInteger("State", 0);

		rb.velocity = new Vector3(speed, rb.velocity.y, 0);

	}

	void Flip()
	{
		// The 0.2 dead zone keeps small drifts from turning the sprite; turning negates the x
		// scale and keeps its size.
		if (rb.velocity.x > 0.2f)
		{
			vTempScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
			transform.localScale = vTempScale;
			print("prawo");
		}
		else if (rb.velocity.x < -0.2f)
		{
			vTempScale = new Vector3(-Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
			transform.localScale = vTempScale;
			print("balvc");
		}
	}


	void OnCollisionEnter2D(Collision2D other)
	{

		if (other.collider.tag == "GROUND" || other.gameObject.tag == "WAVE")
		{
			StartCoroutine(GameLose());
		}
		else if (other.gameObject.tag == "SIGNLVL")
		{
			finished = true;
		}



	}
	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject.tag == "GROUND")
		{
			StartCoroutine(GameLose());
		}
		else if (other.gameObject.tag == "SIGNLVL"&& !finished)
		{

			finished = true;
			// Freezing x stops the player at the sign while still letting it fall.
			rb.constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation;
			anim.SetInteger("State", 6);
			// Removes this component at the end of the frame; the lines below still run now.
			Destroy(this);
			EndLevelUI.SetActive(true);

			SaveData.staUseGameData.money = SaveData.staUseGameData.money + ScoreCount.instance.LevelScoreApple;
			SaveData.staUseGameData.premiumMoney = SaveData.staUseGameData.premiumMoney + ScoreCount.instance.LevelScoreGoldApple;
			SaveData.SaveUseProfile();
		}

	}


	public IEnumerator GameLose()
	{
		Instantiate(boom, this.gameObject.transform.position, Quaternion.identity);
		GameObject.Find("Clouds").GetComponentInChildren<AudioSource>().mute = true;

		speed = 0;
		Blob.SetActive(true);
		BlobText.SetActive(true);
		GameObject.Find("Scripts").GetComponent<LevelTimer>().paused = true;
		anim.SetInteger("State", 0);
		yield return new WaitForEndOfFrame();

		SaveData.staUseGameData.achiws.achiwmentProgress[0] = SaveData.staUseGameData.achiws.achiwmentProgress[0] + 1;

		Input.ResetInputAxes();

		CameraFollow.instance.cel = null;

		// Moving the body far away and making it Static takes the player out of play without
		// destroying it; EnablePlayer makes the body Dynamic again.
		transform.position = new Vector3(-100, -100, -100);

		rb.bodyType = RigidbodyType2D.Static;

		yield return null;
	}

	public void WalkLeft()
	{
		speed = -speedX;
	}

	public void WalkRight()
	{
		speed = speedX;
		if (!facingRight)
		{
		}
	}

	public void StopMoving()
	{
		speed = 0;
	}

	public void Jump2()
	{
		// Walking off a ledge without jumping leaves liczSkok at 0, so it becomes 1 here and only
		// the second jump remains; at 2, presses do nothing until the player lands.
		isGrounded = Physics2D.OverlapCircle(grounder.transform.position, radius, ground);

		if (isGrounded)
			liczSkok = 0;
		else if (liczSkok < 2)
			liczSkok = 1;

		if (liczSkok == 0)
		{

			audioPlayer.Play();

			rb.velocity = new Vector3(0, jumSpeedY, 0);
			liczSkok = 1;
			SaveData.staUseGameData.achiws.stats[12]= SaveData.staUseGameData.achiws.stats[12] + 1;
		}
		else if (liczSkok == 1)
		{
			audioPlayer.Play();

			rb.velocity = new Vector3(0, jumTwoSpeedY, 0);
			liczSkok = 2;
			SaveData.staUseGameData.achiws.stats[13]= SaveData.staUseGameData.achiws.stats[13] + 1;
		}
	}

	void GravityModify()
	{
		if (gravityModify)
		{
			if (!isGrounded)
			{
				// Gravity scale grows by one for every 3.5 s in the air: after 0.7 s it is 1.2,
				// and landing returns it to 1.
				timeModyfier = timeModyfier + Time.deltaTime;
			}
			else
			{
				timeModyfier = 0;
			}

			GetComponent<Rigidbody2D>().gravityScale = 1 + timeModyfier / 3.5f;
		}
	}

}
