using UnityEngine;

/// <summary>
/// Stomp spot on the winter blob: one hit from a player, stone crate or wave kills it.
/// </summary>
public class BlobWinterKillSpot : MonoBehaviour
{
    AudioSource sourceSound;
    public AudioClip killSound;

    // Use this for initialization
    void Start()
    {
        sourceSound = GameObject.Find("Scripts").GetComponent<AudioSource>();
        //Sprawdzanie czy obiekt jest w PlayerDeath u niektórych przeciwników można to zapisac tylko w jednym miejscu a nie na wszystkich pozostałych
        if (killSound == null)
        {
            killSound = Resources.Load("Sound/KillBlob") as AudioClip;
        }
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        string tagObj = other.gameObject.tag;
        if (tagObj == "Player" || other.gameObject.tag == "STONECRATE" || tagObj == "Player1" || tagObj == "Player2" || tagObj == "Player3" || tagObj == "Player4" || tagObj == "WAVE")
        {
            // Assumes every tag listed above has a Rigidbody2D.
            other.gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(0, 200));
            sourceSound.PlayOneShot(killSound);
            // Removed at once so a second contact cannot kill again.
            Destroy(GetComponent<BoxCollider2D>());
            gameObject.GetComponentInParent<EnemieWinterJump>().KillBlob();
        }
    }
}
