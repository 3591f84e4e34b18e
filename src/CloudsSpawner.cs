/*
 * Adds frame time to a timer and, once it passes delay, spawns a random cloud prefab and restarts
 * the timer. With delay 0 a cloud spawns almost every frame.
 */
using UnityEngine;

public class CloudsSpawner : MonoBehaviour
{

    public GameObject[] prefabCloud;//grafika chmury i wspolrzedne
    public float delay = 0;

	private float timer = 0;
	// Use this for initialization
	void Start ()
	{

    }
	
	// Update is called once per frame
	void Update ()
	{
		timer += Time.deltaTime;
		if (timer > delay)
		{
            Instantiate(prefabCloud[Random.Range(0, prefabCloud.Length)]);
            timer = 0; // ponownie uruchomamy timer
		}
	}
}
