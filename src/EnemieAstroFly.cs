/*
 * Drives a flying blob in a loop. It waits at its start height, rises flyDistY with its toxic
 * child active, pauses at the top, then sinks back below the start and waits again. KillBlob
 * either broadcasts an RPC in networked non-endless play or tears down locally. Both paths leave
 * the body falling for 0.45 s before it is destroyed.
 */
using UnityEngine;

public class EnemieAstroFly : MonoBehaviour
{
    Rigidbody2D rb;
    public float speedY;
    public float flyDistY;
    /// <summary>
    /// Spawn height. Both the climb limit and the point where a cycle ends are measured from it.
    /// </summary>
    float startPozY;
    public float timeAttackTemp;
    /// <summary>
    /// One timer is reused twice per cycle: first for the wait at the bottom, then for the pause at
    /// the top. It is reset between the two.
    /// </summary>
    float timeToAttack;
    bool attack;
    Animator anim;
    bool endlesMode;
    public GameObject toxBallAttack;
    public AudioClip hitSound;
    public AudioClip killSound;
    bool isUp;
    bool isDestroy;

    // Use this for initialization
    void Start()
    {
        anim = GetComponent<Animator>();
        startPozY = transform.position.y;
        // Child 0 is taken as the attack object and overrides any inspector value.
        toxBallAttack = transform.GetChild(0).gameObject;
        // gameStyleID 0 counts as endless. Endless play skips the network pause and the RPC.
        if (SaveData.staUseGameData.gameStyleID == 0)
        {
            endlesMode = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // In networked non-endless play, movement freezes while the shared network timer is
        // paused.
        if (SaveData.staUseGameData.networkMode && !endlesMode && LevelTimerNet.instance.paused)
        {
            return;
        }

        if (!isDestroy)
        {
            // E.g. with timeAttackTemp 2, the blob waits 2 s at the bottom. It then calls
            // BlobFlyAttack every frame until it drops back below its start.
            if (timeToAttack < timeAttackTemp && !isUp)
            {
                timeToAttack += Time.deltaTime;
            }
            else
            {
                BlobFlyAttack();
            }
        }
        else
        {
            // After death the body drops at 10 units per second until the delayed destroy.
            transform.Translate(new Vector3(0, -10 * Time.deltaTime, 0));
        }
    }

    public void BlobFlyAttack()
    {
        toxBallAttack.SetActive(true);
        //BLob Atak
        if (transform.position.y < startPozY + flyDistY && !isUp)
        {
            transform.Translate(new Vector3(0, speedY * Time.deltaTime, 0));
        }
        else
        {
            // The timer is zeroed only on the first frame at the top, so the top pause lasts the
            // full timeAttackTemp.
            if(!isUp)
            {
                timeToAttack = 0;
            }
            isUp = true;
        }

        if (isUp)
        {
            if (timeToAttack < timeAttackTemp)
            {
                timeToAttack += Time.deltaTime;
            }
            else
            {
                transform.Translate(new Vector3(0, -speedY * Time.deltaTime, 0));
            }
            
            // Passing below the start ends the cycle: the timer is zeroed and the attack is
            // hidden.
            if (transform.position.y < startPozY)
            {
                isUp = false;
                timeToAttack = 0;
                toxBallAttack.SetActive(false);
            }
        }
    }

    public void KillBlob()
    {
        if (SaveData.staUseGameData.networkMode && !endlesMode)
        {
            // The RPC goes to all clients, the sender included, so each one runs KillBlobNet and
            // none runs the local branch.
            GetComponent<PhotonView>().RPC("KillBlobNet", PhotonTargets.All, null);
        }
        else
        {
            // The delayed destroy leaves time for the particles. The sprite and colliders go at
            // once, so the blob is invisible and no longer collides.
            Destroy(gameObject, 0.45f);
            GetComponent<ParticleSystem>().Play();
            Destroy(GetComponent<Collider2D>());
            Destroy(GetComponent<SpriteRenderer>());
            foreach (BoxCollider2D box2D in GetComponents<BoxCollider2D>())
            {
                Destroy(box2D);
            }
            toxBallAttack.SetActive(false);

            isDestroy = true;
        }
    }

    [PunRPC]
    public void KillBlobNet()
    {
        isDestroy = true;

        Destroy(gameObject, 0.45f);
        GetComponent<ParticleSystem>().Play();
        Destroy(GetComponent<Collider2D>());
        Destroy(GetComponent<SpriteRenderer>());
        foreach (BoxCollider2D box2D in GetComponents<BoxCollider2D>())
        {
            Destroy(box2D);
        }
        toxBallAttack.SetActive(false);
    }
}
