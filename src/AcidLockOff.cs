/*
 * Fires the animator's "Off" trigger when an object tagged Player or Player1 to Player4 enters
 * this trigger. In a network game that is not endless, the trigger goes out by RPC so every
 * client's copy switches off.
 */
using UnityEngine;

public class AcidLockOff : MonoBehaviour
{
    Animator anim;
    bool endlesMode;

    void Start()
    {
        anim = GetComponent<Animator>();
        if (SaveData.staUseGameData.gameStyleID == 0)
        {
            endlesMode = true;
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player" || other.gameObject.tag == "Player1" || other.gameObject.tag == "Player2" || other.gameObject.tag == "Player3" || other.gameObject.tag == "Player4")
        {
            // Endless games (gameStyleID 0) and offline play fire the trigger only on this client.
            if (SaveData.staUseGameData.networkMode && !endlesMode)
            {
                GetComponent<PhotonView>().RPC("OffAcidNet", PhotonTargets.All);
            }
            else
            {
                anim.SetTrigger("Off");
            }
        }
    }

    [PunRPC]
    public void OffAcidNet()
    {
        anim.SetTrigger("Off");
    }
}
