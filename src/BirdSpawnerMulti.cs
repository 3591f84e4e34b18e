/*
 * Each time the time gathered across frames passes delay, spawns a random cloud prefab and gives
 * its MoveClouds the player camera to follow.
 */
using UnityEngine;

public class BirdSpawnerMulti : MonoBehaviour {

	public GameObject [] prefabCloud;
	public int minY;
	public float maxY;
	float camWidth;
	public GameObject playerCam;
	float insPosX, inPosY;
	public float cloudLine;
	public float delay;
	float timer;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		timer += Time.deltaTime;

		if (timer > delay) {
			GameObject cloud = Instantiate (prefabCloud [Random.Range (0, prefabCloud.Length)]);
			cloud.GetComponent<MoveClouds>().mainCam = playerCam;
			// The timer is set to zero, not reduced by delay, so any overshoot is dropped.
			timer = 0;
		}
	}
}
