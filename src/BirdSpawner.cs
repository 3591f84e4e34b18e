/*
 * Adds frame time to a timer and, once it passes delay, spawns a random prefab from prefabCloud
 * and restarts the timer. With delay 0 a prefab spawns almost every frame.
 */
using UnityEngine;

public class BirdSpawner : MonoBehaviour
{

    public GameObject[] prefabCloud;//grafika chmury
    public float delay = 0;

    private float timer = 0;
    
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        if (timer > delay)
        {
            Instantiate(prefabCloud[Random.Range(0, prefabCloud.Length)]);
            timer = 0; // ponownie uruchomamy timer
        }
    }
}
