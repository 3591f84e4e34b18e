/*
 * Every delay seconds spawns a random cloud prefab at its own position and hands its MoveClouds
 * the player camera; resetting to zero drops any time past delay.
 */
using UnityEngine;

public class CloudsSpawnerMulti : MonoBehaviour
{
    private void Update()
    {
        this.timer += Time.deltaTime;
        if (this.timer > this.delay)
        {
            GameObject cloud = Instantiate(this.prefabCloud[Random.Range(0, this.prefabCloud.Length)]);
            cloud.GetComponent<MoveClouds>().mainCam = this.playerCam;
            this.timer = 0f;
        }
    }

    public GameObject[] prefabCloud;

    public GameObject playerCam;

    public float delay;

    private float timer;
}
