/*
 * Scores an apple pickup for whichever player touches it, then removes the apple. The trigger
 * handler reads the collider's tag. "Player" scores on the single-player counter, and "Player1" to
 * "Player4" score on the multiplayer counter with that player's number. GotNormal or GotGolden
 * then advances an achievement and takes the apple out of play.
 */
using UnityEngine;

public class ApplePointEndless : MonoBehaviour {

	public GameObject Script;
	public GameObject getPoint;
	public bool goldApple;
	public int applePoint;

	void Start () {
		// Both score counters are read from the object named "Scripts", so a pickup throws if the
		// scene has no such object.
		Script = GameObject.Find("Scripts");
		GetComponent<SpriteRenderer>().sortingOrder = 0;
	}

	void OnTriggerEnter2D(Collider2D other){
		// Only the single-player branch also bumps the static golden-apple tally. The multiplayer
		// branches score gold and normal apples the same way.
		if (other.tag == "Player") {
			if (goldApple) {
				Script.GetComponent<ScoreCountEndless> ().AddAppleEndless (applePoint);
				ScoreCountEndless.LevelScoreGoldApple += 1;
                GotGolden();
            }
			else
            {
                Script.GetComponent<ScoreCountEndless>().AddAppleEndless(applePoint);
                GotNormal();
            }
        }

        if (other.tag == "Player1")
        {
            if (goldApple)
            {
                // The second argument is the player number, matching the digit in the tag.
                Script.GetComponent<ScoreCountMultiEndless>().AddAppleEndless(applePoint, 1);
                GotGolden();
            }
            else
            {
                Script.GetComponent<ScoreCountMultiEndless>().AddAppleEndless(applePoint, 1);
                GotNormal();
            }
        }

        if (other.tag == "Player2")
        {
            if (goldApple)
            {
                Script.GetComponent<ScoreCountMultiEndless>().AddAppleEndless(applePoint, 2);
                GotGolden();
            }
            else
            {
                Script.GetComponent<ScoreCountMultiEndless>().AddAppleEndless(applePoint, 2);
                GotNormal();
            }
        }

        if (other.tag == "Player3")
        {
            if (goldApple)
            {
                Script.GetComponent<ScoreCountMultiEndless>().AddAppleEndless(applePoint, 3);
                GotGolden();
            }
            else
            {
                Script.GetComponent<ScoreCountMultiEndless>().AddAppleEndless(applePoint, 3);
                GotNormal();
            }
        }

        if (other.tag == "Player4")
        {
            if (goldApple)
            {
                Script.GetComponent<ScoreCountMultiEndless>().AddAppleEndless(applePoint, 4);
                GotGolden();
            }
            else
            {
                Script.GetComponent<ScoreCountMultiEndless>().AddAppleEndless(applePoint, 4);
                GotNormal();
            }
        }

        
    }

    /// <summary>
    /// Removes the renderer and collider at once, so the apple vanishes and can't be collected
    /// twice. The object itself lives 0.35 s longer so its particle effect can play.
    /// </summary>
    void GotNormal()
    {
        SaveData.staUseGameData.achiws.achiwmentProgress[1]++;
        Achievments.SetRankAchievment(1);
        this.gameObject.GetComponent<ParticleSystem>().Play();
        Destroy(this.gameObject.GetComponent<SpriteRenderer>());
        Destroy(this.gameObject.GetComponent<CircleCollider2D>());
        Destroy(this.gameObject, 0.35f);
    }

    /// <summary>
    /// Activates getPoint and detaches its children before destroying this object at once, so those
    /// children outlive the apple.
    /// </summary>
    void GotGolden()
    {
        SaveData.staUseGameData.achiws.achiwmentProgress[2]++;
        Achievments.SetRankAchievment(2);
        Destroy(this.gameObject.GetComponent<CircleCollider2D>());

        getPoint.SetActive(true);
        getPoint.transform.DetachChildren();
        Destroy(this.gameObject);
    }
}
