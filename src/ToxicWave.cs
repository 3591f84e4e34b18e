/*
 * Moves a wave along its local x axis at speedWave plus 0.3 times its distance to the player, so
 * it closes in faster from further away, and destroys crates and snow boxes it touches. It stops
 * while endMenu is active, and instance points to the last one awakened.
 */
using System;
using UnityEngine;

public class ToxicWave : MonoBehaviour
{
    private void Awake()
    {
        ToxicWave.instance = this;
    }

    private void Start()
    {
        this.camWidth = Camera.main.orthographicSize * Camera.main.aspect * 4f;
    }

    private void Update()
    {
        if (this.endMenu.active)
        {
            return;
        }
        // Example: speedWave 2 at distance 10 gives 5 units per second; distance is unsigned.
        base.transform.Translate((this.speedWave + 0.3f * Vector2.Distance(base.gameObject.transform.position, this.rbPlayer.transform.position)) * Time.deltaTime, 0f, 0f);
    }

    private float PlayerSpeed()
    {
        if (this.rbPlayer != null)
        {
            return this.rbPlayer.velocity.x;
        }
        return 0f;
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "CRATE" || other.gameObject.tag == "STONECRATE" || other.gameObject.tag == "SNOWBOX")
        {
            UnityEngine.Object.Destroy(other.gameObject);
        }
    }

    public static ToxicWave instance;

    public float speedWave;

    private float camWidth;

    private float insPosX;

    public GameObject endMenu;

    public Rigidbody2D rbPlayer;
}
