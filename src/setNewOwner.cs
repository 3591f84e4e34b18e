/*
 * Hands this PhotonView to whichever player collides with it, so that player's client takes
 * control of the object.
 */
using UnityEngine;

public class setNewOwner : MonoBehaviour
{
    PhotonView Pview;
    void Start()
    {
        Pview = GetComponent<PhotonView>();
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        // Every Player-tagged object needs a PhotonView here; skipping players who already own it
        // avoids repeated transfers.
        if (coll.gameObject.tag == "Player" && Pview.owner != coll.gameObject.GetComponent<PhotonView>().owner)
        {
            Pview.TransferOwnership(coll.gameObject.GetComponent<PhotonView>().owner);
        }
    }
}
