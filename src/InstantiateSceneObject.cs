/*
 * On the master client only, replaces each marker Transform in five marker arrays with a networked
 * room object of the matching prefab, then destroys the marker. Because these are scene objects,
 * other clients receive them through Photon rather than spawning their own, and their local
 * markers are left in place. A null prefab skips its whole marker group.
 */
using UnityEngine;

public class InstantiateSceneObject : MonoBehaviour {

    public Transform[] cratePos, specjalCratePos, specjal2CratePos;
    public Transform[] applePos, goldApplePos;

    public GameObject cratePrefNet, specjalCratePrefNet, specjal2CratePrefNet;
    public GameObject applePrefNet, goldApplePrefNet;

    void Start ()
    {
        // Returning here keeps the objects from being spawned once per client.
        if (PhotonNetwork.isMasterClient == false) { return; }

        if(cratePrefNet != null)
        {
            foreach (Transform t in cratePos)
            {
                // Photon finds the prefab by its name, so that name must match a prefab it can
                // load; the marker is destroyed once its object is spawned.
                PhotonNetwork.InstantiateSceneObject(cratePrefNet.name, t.position, Quaternion.identity, 0, null);
                Destroy(t.gameObject);
            }
        }
        if (specjalCratePrefNet != null)
        {
            foreach (Transform t in specjalCratePos)
            {
                PhotonNetwork.InstantiateSceneObject(specjalCratePrefNet.name, t.position, Quaternion.identity, 0, null);
                Destroy(t.gameObject);
            }
        }
        if (specjal2CratePrefNet != null)
        {
            foreach (Transform t in specjal2CratePos)
            {
                PhotonNetwork.InstantiateSceneObject(specjal2CratePrefNet.name, t.position, Quaternion.identity, 0, null);
                Destroy(t.gameObject);
            }
        }   

        if (applePrefNet != null)
        {
            foreach (Transform t in applePos)
            {
                PhotonNetwork.InstantiateSceneObject(applePrefNet.name, t.position, Quaternion.identity, 0, null);
                Destroy(t.gameObject);
            }
        }

        if (goldApplePrefNet != null)
        {
            foreach (Transform t in goldApplePos)
            {
                PhotonNetwork.InstantiateSceneObject(goldApplePrefNet.name, t.position, Quaternion.identity, 0, null);
                Destroy(t.gameObject);
            }
        }
    }	
}
