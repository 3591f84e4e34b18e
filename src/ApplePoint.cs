/*
 * Handles an apple pickup. When a player collider enters the trigger, the apple is credited to the
 * single-player ScoreCount or, for Player1 to Player4, to ScoreCountMultiNormal with that player
 * number. GotNormal or GotGolden then updates the saved achievement progress and currency and
 * removes the apple. The object named Scripts is looked up by name and cached in Script, which
 * every pickup uses.
 */
using UnityEngine;

public class ApplePoint : MonoBehaviour {
    public GameObject Script;
    [Header("Gold Apples Settings")]
    public bool goldApple;
    public GameObject getPoint;
    public Sprite[] goldTexts;
    public SpriteRenderer goldTextHolder;

    // Use this for initialization
    void Start () {
        GetComponent<SpriteRenderer>().sortingOrder = 2;

        Script = GameObject.Find("Scripts");

        GetComponent<SpriteRenderer>().sortingOrder = 0;
    }

    /// <summary>
    /// Script is looked up again here, so a missing cache from Start is retried before use.
    /// Colliders tagged anything other than Player or Player1 to Player4 are ignored.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other) {
        if (Script == null) {
            Script = GameObject.Find("Scripts");
        }

        //Pojedyńcza gra
        if (other.tag == "Player") {
            if (goldApple) {
                Script.GetComponent<ScoreCount>().AddGoldApple();
                GotGolden();
            }
            else {
                Script.GetComponent<ScoreCount>().AddApple();
                GotNormal();
            }
        }
        else {
            //Multi
            if(other.tag == "Player1") {
                if (goldApple) {
                    // The bool says whether the apple is golden, and the int is the player number
                    // taken from the tag, e.g. Player3 gives 3.
                    Script.GetComponent<ScoreCountMultiNormal>().AddAppleMulti(true, 1);
                    GotGolden();
                }
                else {
                    Script.GetComponent<ScoreCountMultiNormal>().AddAppleMulti(false, 1);
                    GotNormal();
                }
            } else if(other.tag == "Player2") {
                if (goldApple) {
                    Script.GetComponent<ScoreCountMultiNormal>().AddAppleMulti(true, 2);
                    GotGolden();
                }
                else {
                    Script.GetComponent<ScoreCountMultiNormal>().AddAppleMulti(false, 2);
                    GotNormal();
                }
            } else if(other.tag == "Player3") {
                if (goldApple) {
                    Script.GetComponent<ScoreCountMultiNormal>().AddAppleMulti(true, 3);
                    GotGolden();
                }
                else {
                    Script.GetComponent<ScoreCountMultiNormal>().AddAppleMulti(false, 3);
                    GotNormal();
                }
            }else if(other.tag == "Player4") {
                if (goldApple) {
                    Script.GetComponent<ScoreCountMultiNormal>().AddAppleMulti(true, 4);
                    GotGolden();
                }
                else {
                    Script.GetComponent<ScoreCountMultiNormal>().AddAppleMulti(false, 4);
                    GotNormal();
                }
            }
        }
    }

    /// <summary>
    /// Counts toward achievement 1 and adds one coin. The sprite and collider go at once, so the
    /// apple disappears and cannot be collected twice. The object itself lives 0.35 s longer so its
    /// particle effect can play.
    /// </summary>
    void GotNormal() {
        SaveData.staUseGameData.achiws.achiwmentProgress[1]++;
        Achievments.SetRankAchievment(1);
        SaveData.staUseGameData.money += 1;
        gameObject.GetComponent<ParticleSystem>().Play();
        Destroy(gameObject.GetComponent<SpriteRenderer>());
        Destroy(gameObject.GetComponent<CircleCollider2D>());
        Destroy(gameObject, 0.35f);
    }

    void GotGolden() {
        SaveData.staUseGameData.achiws.achiwmentProgress[2]++;
        Achievments.SetRankAchievment(2);
        SaveData.staUseGameData.premiumMoney += 1;
        // Random.Range with ints excludes the upper bound, so this picks index 0 to 3 and
        // goldTexts needs at least four sprites.
        goldTextHolder.sprite = goldTexts[UnityEngine.Random.Range(0, 4)];
        Destroy(gameObject.GetComponent<CircleCollider2D>());
        getPoint.SetActive(true);
        // The detached children become root objects, so the Destroy of this apple that follows
        // does not remove them with it.
        getPoint.transform.DetachChildren();
        Destroy(gameObject);
    }
}
