/*
 * Works as the stomp spot on a flying blob. Player contacts count down a hit counter, while a
 * crate or wave kills the blob at once. A kill updates the saved stats and then hands teardown to
 * the parent EnemieAstroFly. Start copies the parent's sounds, and if there is no kill sound it
 * falls back to a score component on the "Scripts" object and then to a resource clip.
 */
using UnityEngine;

public class BlobAstroKillSpot : MonoBehaviour
{
    /// <summary>
    /// Player hits left before death. At 1 the damage trigger and hit sound play, and at 0 or below
    /// the blob dies. E.g. starting at 2, the first hit leaves 1 (hit), the second leaves 0 (kill).
    /// Starting at 1 kills on the first hit with no Destroy animation.
    /// </summary>
    public int countToKill;
    public Animator anim;

    AudioSource sourceSound;
    public AudioClip killSound;
    public AudioClip hitSound;

    // Use this for initialization
    void Start()
    {
        // The parent's clips replace any clip set in the inspector. Only killSound gets fallbacks
        // below, so hitSound stays as the parent has it.
        killSound = GetComponentInParent<EnemieAstroFly>().killSound;
        hitSound = GetComponentInParent<EnemieAstroFly>().hitSound;

        sourceSound = GameObject.Find("Scripts").GetComponent<AudioSource>();
        //Sprawdzanie czy obiekt jest w PlayerDeath u niektórych przeciwników można to zapisac tylko w jednym miejscu a nie na wszystkich pozostałych
        if (killSound == null && GameObject.Find("Scripts").GetComponent<ScoreCount>() != null)
        {
            killSound = GameObject.Find("Scripts").GetComponent<ScoreCount>().killBlob;
        }
        // Each fallback runs only while killSound is still null, so the first source found wins,
        // in this order: ScoreCount, ScoreCountEndless, ScoreCountMultiEndless, then the resource.
        if (killSound == null && GameObject.Find("Scripts").GetComponent<ScoreCountEndless>() != null)
        {
            killSound = GameObject.Find("Scripts").GetComponent<ScoreCountEndless>().killBlob;
        }
        if (killSound == null && GameObject.Find("Scripts").GetComponent<ScoreCountMultiEndless>() != null)
        {
            killSound = GameObject.Find("Scripts").GetComponent<ScoreCountMultiEndless>().killBlob;
        }
        if (killSound == null)
        {
            killSound = Resources.Load("Sound/KillBlob") as AudioClip;
        }
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        string tagObj = other.gameObject.tag;
        if (tagObj == "Player" || tagObj == "Player1" || tagObj == "Player2" || tagObj == "Player3" || tagObj == "Player4")
        {
            // Every player contact bounces the player up with a fixed 200-unit force before the
            // counter is checked.
            other.gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(0, 200));
            countToKill--;
            if (countToKill == 1)
            {
                anim.SetTrigger("Destroy");
                sourceSound.PlayOneShot(hitSound);
            }
            else if (countToKill <= 0)
            {
                sourceSound.PlayOneShot(killSound);
                Die();
            }
        }
        else if (other.gameObject.tag == "STONECRATE" || tagObj == "WAVE")
        {
            // Crates and waves kill no matter how many hits remain, and give no bounce.
            sourceSound.PlayOneShot(killSound);
            Die();
        }
    }
    //Wykonanie wszystkich akcji na klonie
    void Die()
    {
        // Adds one to stat slot 5 and to achievement progress 0, then recomputes rank achievement
        // 0. The BoxCollider2D is removed so later contacts stop reaching this handler.
        SaveData.staUseGameData.achiws.stats[5]++;
        SaveData.staUseGameData.achiws.achiwmentProgress[0]++;
        Achievments.SetRankAchievment(0);
        Destroy(GetComponent<BoxCollider2D>());
        gameObject.GetComponentInParent<EnemieAstroFly>().KillBlob();
    }
}
