/*
 * Handles picking up a networked apple. When an object tagged Player enters its trigger, the local
 * client adds a normal or gold apple to the ScoreCount singleton and advances achievement progress
 * slot 1 or 2. It then sends an RPC to all clients, so each one removes the apple and shows its
 * pickup effect.
 */
using UnityEngine;

public class ApplePointNet : MonoBehaviour
{
    public ScoreCount Script;

    //Apple Points
    [Header("Gold Apples Settings")]
    public bool goldApple;
    public GameObject getPoint;
    public GameObject getPointArea;
    public Sprite[] goldTexts;
    public SpriteRenderer goldTextHolder;

    PhotonView photonWiew;

    // Use this for initialization
    void Start()
    {
        Script = ScoreCount.instance;
        photonWiew = GetComponent<PhotonView>();
        GetComponent<SpriteRenderer>().sortingOrder = 0;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (Script == null)
        {
            // Start may run before ScoreCount.instance is assigned, so the reference is fetched
            // again on first contact.
            Script = ScoreCount.instance;
        }
        if (other.tag == "Player")
        {
            if (goldApple == true)
            {
                Script.GetComponent<ScoreCount>().AddGoldApple();
                SaveData.staUseGameData.achiws.achiwmentProgress[2]++;
                Achievments.SetRankAchievment(2);
                // PhotonTargets.All includes the sender, so the local client also runs GotGolden
                // through this call.
                photonWiew.RPC("GotGolden", PhotonTargets.All);
            }
            else
            {
                Script.GetComponent<ScoreCount>().AddApple();
                SaveData.staUseGameData.achiws.achiwmentProgress[1]++;
                Achievments.SetRankAchievment(1);
                photonWiew.RPC("GotNormal", PhotonTargets.All);
            }
        }
    }

    [PunRPC]
    void GotNormal()
    {
        // The collider goes first because Destroy of the object only takes effect at the end of
        // the frame, and no further trigger should fire before then.
        Destroy(gameObject.GetComponent<CircleCollider2D>());
        Instantiate(getPoint, transform.position, Quaternion.identity);
        Destroy(gameObject);
    }

    [PunRPC]
    void DestroyNet(int viewId)
    {
        Destroy(PhotonView.Find(viewId).gameObject);
    }

    [PunRPC]
    void GotGolden()
    {
        Destroy(gameObject.GetComponent<CircleCollider2D>());

        // Random.Range with ints excludes the upper bound, so this picks index 0 to 3 and
        // goldTexts needs at least four sprites.
        goldTextHolder.sprite = goldTexts[Random.Range(0, 4)];
        getPointArea.SetActive(true);
        // Unparents getPointArea's children, so they stay in the scene while the Destroy below
        // removes this object.
        getPointArea.transform.DetachChildren();
        Destroy(gameObject);
    }
}
