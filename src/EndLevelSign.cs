/*
 * Ends a level when a player touches the sign. A "Player" gets animator state 6, loses its
 * movement manager, sees the end panel, and has the level's apples added to the saved money, which
 * is then written to the profile. In multi-runner mode the Player1–4 tags are handled instead.
 * Crates are set to pass through the sign.
 */
using UnityEngine;

public class EndLevelSign : MonoBehaviour
{
    public GameObject EndLevelUI;

    public bool multiRunner;
    public bool multiCoop;
    public GameObject[] endLevelMultiRunnerUI;

    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            other.gameObject.GetComponent<Animator>().SetInteger("State", 6);
            // Only the first manager found is removed, checked in the order PlayerManager,
            // PlayerManagerAstro, then PlayerManagerWinter by default.
            if (other.gameObject.GetComponent<PlayerManager>() != null)
            {
                Destroy(other.gameObject.GetComponent<PlayerManager>());
            }
            else if (other.gameObject.GetComponent<PlayerManagerAstro>() != null)
            {
                Destroy(other.gameObject.GetComponent<PlayerManagerAstro>());
            }
            else
            {
                Destroy(other.gameObject.GetComponent<PlayerManagerWinter>());
            }
            EndLevelUI.SetActive(true);
            // Rewards are read from the ScoreCount on the "Scripts" object. The profile is saved
            // straight after, so the new totals persist.
            SaveData.staUseGameData.money += GameObject.Find("Scripts").GetComponent<ScoreCount>().LevelScoreApple;
            SaveData.staUseGameData.premiumMoney += GameObject.Find("Scripts").GetComponent<ScoreCount>().LevelScoreGoldApple;
            SaveData.SaveUseProfile();
        }
        else if (multiRunner)
        {
            CheckMultiRunner(other);
        }

        if (other.gameObject.tag == "CRATE" || other.gameObject.tag == "STONECRATE")
        {
            // This runs after the player branches on every collision. It turns off contact between
            // this sign and that crate from then on.
            Physics2D.IgnoreCollision(other.collider, GetComponent<Collider2D>());
        }
    }

    void CheckMultiRunner(Collision2D objCol)
    {
        // Players 1 and 2 get their own panels (indexes 0 and 1 of endLevelMultiRunnerUI), and
        // players 3 and 4 share EndLevelUI. Each finishing player object is destroyed.
        if (objCol.gameObject.tag == "Player1")
        {
            Destroy(objCol.gameObject);
            endLevelMultiRunnerUI[0].SetActive(true);
        }
        else if (objCol.gameObject.tag == "Player2")
        {
            Destroy(objCol.gameObject);
            endLevelMultiRunnerUI[1].SetActive(true);
        }
        else if (objCol.gameObject.tag == "Player3")
        {
            Destroy(objCol.gameObject);
            EndLevelUI.SetActive(true);
        }
        else if (objCol.gameObject.tag == "Player4")
        {
            Destroy(objCol.gameObject);
            EndLevelUI.SetActive(true);
        }
    }
}
