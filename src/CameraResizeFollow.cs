/*
 * Keeps an orthographic camera framing every live player and, once only one is left, follows that
 * player alone. Each frame Update either tracks the survivor through SetResize1Player or calls
 * FindDistObj, which checks the objects in cel against the per-player flags in SaveData to get the
 * bounding box of live players and the greatest distance between any two. SetResizeCamera then
 * centres the camera on that box and eases its size toward a value derived from the spread.
 * FindDistObj can set lastPlayer itself, so Update checks it again before resizing, and cel must
 * line up with SaveData's playerData by player index.
 */
using UnityEngine;

public class CameraResizeFollow : MonoBehaviour
{
	public static CameraResizeFollow instance;
	/// <summary>
	/// Rate at which the lerp factors t and t1 grow per second; at 0.8 a lerp started from 0
	/// reaches its target after 1.25 seconds.
	/// </summary>
	public float camBackDelay = 0.8f;
	/// <summary>
	/// Divisor applied to the largest pair distance when SetResizeCamera computes the camera size.
	/// </summary>
	public float dzielnikCamRes = 1.6f;
	/// <summary>
	/// Player objects, indexed the same way as SaveData.staUseGameData.playerData; every loop reads
	/// playerData[i] for each i below cel.Length.
	/// </summary>
	public GameObject[] cel;
	public float celDist;
	private float celDistY;
	private float celDistX;
	public float tempCelDistY;
	public float tempCelDistX;
	public float tempCelDist;
	private float camXpos;
	private float camYpos;
	[HideInInspector] public float t;
	[HideInInspector] public float t1;

	public float distPosTemp;

	public float distMinX;
	public float distMaxX;
	public float distMinY;
	public float distMaxY;
	private float maxDistVector;
	public int destrPlayer;
	public int livePlayerNr;
	public bool lastPlayer;


	void Awake()
	{
		instance = this;
	}

	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
		if (lastPlayer)
		{
			SetResize1Player();
		}
		else
		{
			FindDistObj();
			// FindDistObj may flip lastPlayer during this frame; the resize is skipped then, so
			// the switch to SetResize1Player starts next frame from the size saved in distPosTemp.
			if (!lastPlayer)
			{
				SetResizeCamera();
			}
		}
	}

	/// <summary>
	/// Rebuilds the bounds and maxDistVector from scratch on each call. The maxima start at -1000,
	/// and the minima are then seeded from the maxima so the second pass can only lower them. If no
	/// player is live, all four bounds stay at -1000.
	/// </summary>
	void FindDistObj()
	{
			//maximum cords
			distMaxX = -1000;
			distMaxY = -1000;

			distMinX = 0;
			distMinY = 0;

			maxDistVector = 0;

			// Counts joined players that are dead or finished; reset here so each frame recounts.
			destrPlayer = 0;

			for (int i = 0; i < cel.Length; i++)
			{

				if (SaveData.staUseGameData.playerData[i].isPlayerOn)
				{
					if (!SaveData.staUseGameData.playerData[i].isPlayerDie && !SaveData.staUseGameData.playerData[i].isPlayerEnd)
					{

						if (cel[i].transform.position.x > distMaxX)
						{
							distMaxX = cel[i].transform.position.x;
						}
						if (cel[i].transform.position.y > distMaxY)
						{
							distMaxY = cel[i].transform.position.y;
						}

						// Ends as the highest index of a live player, which SetResize1Player
						// follows.
						livePlayerNr = i;
					}
					else
					{
						destrPlayer++;
						// With countPlayer 3, the second dead or finished player brings
						// destrPlayer to 2 and switches to single-player follow; distPosTemp keeps
						// the size from the last resize as the start value and t restarts the
						// lerp.
						if (destrPlayer >= SaveData.staUseGameData.countPlayer - 1)
						{
							lastPlayer = true;
							distPosTemp = celDist;
							t = 0;
						}
					}
				}
			}
			distMinX = distMaxX;
			distMinY = distMaxY;
			//min cords
			for (int i = 0; i < cel.Length; i++)
			{
				if (SaveData.staUseGameData.playerData[i].isPlayerOn)
				{
					if (!SaveData.staUseGameData.playerData[i].isPlayerDie && !SaveData.staUseGameData.playerData[i].isPlayerEnd)
					{

						if (cel[i].transform.position.x < distMinX)
						{
							distMinX = cel[i].transform.position.x;
						}
						if (cel[i].transform.position.y < distMinY)
						{
							distMinY = cel[i].transform.position.y;
						}
					}
				}
			}
			// Checks every ordered pair of live players, each with itself included at distance 0,
			// so maxDistVector is the largest pairwise distance and stays 0 with one live player.
			float tempMaxDistVector = 0;
			for (int first = 0; first < cel.Length; first++)
			{
				if (SaveData.staUseGameData.playerData[first].isPlayerOn)
				{
					for (int second = 0; second < cel.Length; second++)
					{
						if (SaveData.staUseGameData.playerData[second].isPlayerOn){
							if (!SaveData.staUseGameData.playerData[first].isPlayerDie && !SaveData.staUseGameData.playerData[second].isPlayerDie && !SaveData.staUseGameData.playerData[first].isPlayerEnd && !SaveData.staUseGameData.playerData[second].isPlayerEnd)
							{
								tempMaxDistVector = Vector2.Distance(cel[first].transform.position, cel[second].transform.position);

								if (tempMaxDistVector > maxDistVector)
								{
									maxDistVector = tempMaxDistVector;
								}
							}
						}

					}
				}

			}

	}
	
	/// <summary>
	/// Follows the survivor 0.55 units above its position and eases the size from distPosTemp to 5
	/// as t grows; Mathf.Lerp clamps once t passes 1. When that player dies or the multiplayer
	/// level ends, the component disables and destroys itself, but the rest of this call still
	/// runs.
	/// </summary>
	void SetResize1Player()
	{
		if(SaveData.staUseGameData.playerData[livePlayerNr].isPlayerDie || SaveData.staUseGameData.multiPlayerEndLevel){
			enabled = false;
			Destroy(this);
		}
        t += camBackDelay * Time.deltaTime;
		transform.position = new Vector3(cel[livePlayerNr].transform.position.x, cel[livePlayerNr].transform.position.y + 0.55f, transform.position.z);
		GetComponent<Camera>().orthographicSize = Mathf.Lerp(distPosTemp, 5, t);
	}

	void SetResizeCamera()
	{
		//cam xpos
		camXpos = ((distMaxX + distMinX) / 2);
		// celDist still holds the size computed on the previous frame, so this vertical lift of a
		// quarter of the size lags by one frame.
		camYpos = ((distMaxY + distMinY) / 2) + celDist / 4;

		celDist = maxDistVector; //temp
		celDistY = Mathf.Abs(distMinY - distMaxY);
		celDistX = Mathf.Abs(distMinX - distMaxX);

		//cam size
		celDist = 3 + (celDist / dzielnikCamRes - celDistX / 20 * (celDistX / 10));
		if (celDist < 5)
		{
			celDist = 5;
		}

		transform.position = new Vector3(camXpos, camYpos, transform.position.z);

		tempCelDist = GetComponent<Camera>().orthographicSize;
		// t1 only grows and is never reset in this class, so after about 1.25 seconds the lerp
		// factor clamps at 1 and the size jumps straight to celDist each frame; before that,
		// lerping from the current size gives an easing effect.
		t1 += camBackDelay * Time.deltaTime;

		GetComponent<Camera>().orthographicSize = Mathf.Lerp(tempCelDist, celDist, t1);
	}

	/// <summary>
	/// Clears the cel slot of each player whose isPlayerOn is false.
	/// </summary>
	void CheckIsPlayerOn()
	{
		for (int i = 0; i < cel.Length; i++)
		{
			if (!SaveData.staUseGameData.playerData[i].isPlayerOn)
			{
				cel[i] = null;
			}
		}
	}
}
