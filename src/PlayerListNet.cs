/*
 * Shows the room's players as child rows, each filled by PlayerOnList.RefreshData. The list is
 * rebuilt from scratch two seconds after start, on joining or leaving a room, on any player
 * joining or leaving, and on a master change.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerListNet : Photon.MonoBehaviour {

    public GameObject playerOnListPref;

    void Start()
    {
        Invoke("PlayerListInstance", 2f);
    }

    public void PlayerListInstance()
    {
        ClearPlayerList();
        foreach (var player in PhotonNetwork.playerList)
        {
            GameObject obj = Instantiate(playerOnListPref, gameObject.transform);
            obj.GetComponent<PlayerOnList>().RefreshData(player);
        }
    }

    public void ClearPlayerList()
    {
        // Destroy is deferred to the end of the frame, so childCount stays fixed in the loop and
        // all old rows are removed.
        for (int i = 0; i < transform.childCount; ++i)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
    }

    public virtual void OnJoinedRoom()
    {
        PlayerListInstance();
    }

    public virtual void OnLeftRoom()
    {
        PlayerListInstance();
    }

    public virtual void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
    {
        PlayerListInstance();
    }

    public virtual void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
    {
        PlayerListInstance();
    }

    public virtual void OnMasterClientSwitched(PhotonPlayer newMasterClient)
    {
        PlayerListInstance();
    }
}
