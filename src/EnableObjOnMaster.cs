/*
 * Keeps every object in masterObjToEnable active only on the master client. It checks again on
 * enable, on joining a room and when the master changes, so the objects follow whichever player is
 * master.
 */
using UnityEngine;

public class EnableObjOnMaster : Photon.MonoBehaviour
{

    public GameObject[] masterObjToEnable;

    private void OnEnable()
    {
        OnOffMasterObj();
    }

    public virtual void OnJoinedRoom()
    {
        print(PhotonNetwork.isMasterClient);
        OnOffMasterObj();
    }

    private void OnOffMasterObj()
    {
        foreach (var enable in masterObjToEnable)
        {
            enable.SetActive(PhotonNetwork.isMasterClient);
        }
    }

    private void OnMasterClientSwitched(PhotonPlayer newMasterClient)
    {
        OnOffMasterObj();
    }
}
