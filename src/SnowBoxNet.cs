/*
 * Breaks a networked snow box: DestroyBox sends an RPC to all clients, and each client spawns the
 * SnowBoxFlashNet prefab and removes the box.
 */
using UnityEngine;

public class SnowBoxNet : MonoBehaviour
{
    PhotonView photonView;
    // Use this for initialization
    void Start()
    {
        photonView = GetComponent<PhotonView>();
    }

    public void DestroyBox()
    {
        photonView.RPC("DestroyBoxNet", PhotonTargets.All);
    }

    [PunRPC]
    void DestroyBoxNet()
    {

        // The collider and the object go after 0.2 seconds, while the flash prefab appears at
        // once.
        Destroy(gameObject.GetComponent<CircleCollider2D>(), 0.2f);
        Instantiate(Resources.Load("Prefab/SnowBoxFlashNet"), transform.position, Quaternion.identity);
        Destroy(gameObject, 0.2f);
    }
}
