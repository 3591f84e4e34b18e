/*
 * Patrols a winter blob left and right. Each leg is walkDist long, measured from the last turning
 * point. Every turn flips the sprite and starts a pause of timeAttackTemp seconds with the "Walk"
 * animator integer at 1, after which the blob snaps back to its spawn height and walks on.
 * BlobSnowAttack throws two snowballs in opposite directions. KillBlob records stats by scene,
 * then kills the blob locally or through an RPC.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EnemieWinterJump : MonoBehaviour
{
    Rigidbody2D rb;
    /// <summary>
    /// Signed horizontal speed in units per second, either 1 or -1, negated at each turn.
    /// </summary>
    float ruch;
    public float walkDist;
    /// <summary>
    /// Last turning point, starting at the spawn x.
    /// </summary>
    float startPoz;
    float startPozY;
    float oldPozX;
    public float timeAttackTemp;
    float timeToAttack;
    public float forceBallX;
    public float forceBallY;
    bool attack;
    Animator anim;
    AudioSource sourceSound;
    SpriteRenderer spriteRend;
    public AudioClip killSound;
    bool endlesMode;
    public GameObject toxSnowBallObj;
    bool isDestroy;
    // Use this for initialization
    void Start()
    {
        if (SaveData.staUseGameData.gameStyleID == 0)
        {
            endlesMode = true;
        }
        anim = GetComponent<Animator>();
        spriteRend = GetComponent<SpriteRenderer>();
        ruch = 1;
        startPoz = transform.position.x;
        startPozY = transform.position.y;
        oldPozX = transform.position.x;
        sourceSound = GameObject.Find("Scripts").GetComponent<AudioSource>();
    }

    void FixedUpdate()
    {
        if (SaveData.staUseGameData.networkMode && !endlesMode && LevelTimerNet.instance.paused)
        {
            return;
        }

        if (!isDestroy) {
            if (attack) {
                // Inside FixedUpdate, Time.deltaTime returns the fixed step, so the pause counts
                // physics time.
                timeToAttack += Time.deltaTime;
                anim.SetInteger("Walk", 1);
                if (timeToAttack > timeAttackTemp) {
                    attack = false;
                    timeToAttack = 0;
                    anim.SetInteger("Walk", 0);
                    // Restores the spawn height and sets z to 0 before walking resumes.
                    transform.position = new Vector3(transform.position.x, startPozY, 0);
                }
            }
            else
            {
                transform.Translate(new Vector3(ruch * Time.deltaTime, 0, 0));
                IsWalkDist();
            }
        }
        else
        {
            transform.Translate(new Vector3(0, -10 * Time.deltaTime, 0));
        }
    }
    //Tworzenie kulek przez jelegoga 
    public void BlobSnowAttack()
    {
        // Balls spawn 0.7 units to each side and 0.2 units up. The left ball gets force
        // (-forceBallX, forceBallY), and the right one mirrors it.
        Vector3 spawnPos = new Vector3(transform.position.x - 0.7f, transform.position.y + 0.2f, 0);
        GameObject obj = Instantiate(toxSnowBallObj, spawnPos, Quaternion.identity);
        obj.GetComponent<Rigidbody2D>().AddForce(new Vector2(-forceBallX, forceBallY));
        // The chained assignment sets both the ball's scale and the blob's own scale to (1,1,1).
        obj.transform.localScale = transform.localScale = new Vector3(1, 1, 1);

        spawnPos = new Vector3(transform.position.x + 0.7f, transform.position.y + 0.2f, 0);
        obj = Instantiate(toxSnowBallObj, spawnPos, Quaternion.identity);
        obj.GetComponent<Rigidbody2D>().AddForce(new Vector2(forceBallX, forceBallY));
    }

    //Chodzenie w prawo lub lewo na zadaną odległość
    void IsWalkDist()
    {
        // E.g. with startPoz 5 and walkDist 2, the blob turns once x passes 7. startPoz then
        // becomes about 7, so the next turn comes once x drops below 5.
        if ((transform.position.x > startPoz + walkDist || transform.position.x < startPoz - walkDist))
        {
            ruch = -ruch;
            startPoz = transform.position.x;
            spriteRend.flipX = !spriteRend.flipX;
            attack = true;
        }
    }
    public void KillBlob()
    {
        //Achievements
        if (SceneManager.GetActiveScene().buildIndex <= 33 && SceneManager.GetActiveScene().buildIndex >= 24 ||
            SceneManager.GetActiveScene().buildIndex == 44 || SceneManager.GetActiveScene().buildIndex == 50 ||
            SceneManager.GetActiveScene().buildIndex == 54 || (SceneManager.GetActiveScene().buildIndex <= 85
            && SceneManager.GetActiveScene().buildIndex >= 76))
        {
            // Build indexes 24–33, 44, 50, 54 and 76–85 count into stat slot 2, and all other
            // scenes into slot 1. Both cases then add to achievement progress 0.
            SaveData.staUseGameData.achiws.stats[2]++;
        }
        else
        {
            SaveData.staUseGameData.achiws.stats[1]++;
        }
        SaveData.staUseGameData.achiws.achiwmentProgress[0]++;
        Achievments.SetRankAchievment(0);

        // Stats are recorded before this branch, so online only the client that called KillBlob
        // counts the kill, while the RPC tears the blob down everywhere.
        if (SaveData.staUseGameData.networkMode && !endlesMode)
        {
            GetComponent<PhotonView>().RPC("KillBlobNet", PhotonTargets.All, null);
        }
        else
        {
            sourceSound.PlayOneShot(killSound);
            Destroy(gameObject, 0.45f);
            GetComponent<ParticleSystem>().Play();
            // With the Rigidbody2D gone, the downward translate in FixedUpdate alone moves the
            // falling body.
            Destroy(GetComponent<Rigidbody2D>());
            Destroy(GetComponent<Collider2D>());
            Destroy(GetComponent<SpriteRenderer>());
            anim.SetInteger("Walk", 0);

            isDestroy = true;
        }
    }

    [PunRPC]
    public void KillBlobNet()
    {
        isDestroy = true;

        sourceSound.PlayOneShot(killSound);
        Destroy(gameObject, 0.45f);
        GetComponent<ParticleSystem>().Play();
        Destroy(GetComponent<Rigidbody2D>());
        Destroy(GetComponent<Collider2D>());
        Destroy(GetComponent<SpriteRenderer>());
        anim.SetInteger("Walk", 0);
    }
}
