/*
 * Connects to Photon and joins or creates one fixed room from the lobby so the clients end up
 * together. The master client loads the game scene, and automaticallySyncScene carries that load
 * to the other clients.
 */
using UnityEngine;

public class MenuTrueCtrl : Photon.PunBehaviour {

    // Use this for initialization
    void Start () {
        PhotonNetwork.ConnectUsingSettings("v1.0");
        PhotonNetwork.automaticallySyncScene = true;
	}

    public override void OnJoinedLobby() {
        PhotonNetwork.JoinOrCreateRoom("room1", null, null);
    }

    void OnGUI() {
       GUI.Label(new Rect(10, 10, 100, 30), "players: " + PhotonNetwork.playerList.Length);

        if (PhotonNetwork.isMasterClient == true) {
            if (GUI.Button(new Rect(10, 40, 100, 30), "start") == true) {
                PhotonNetwork.LoadLevel("TrueSyncScene");
            }
        }
    }

    public void OnGame() {
        if (PhotonNetwork.isMasterClient) {
            PhotonNetwork.LoadLevel("TrueSyncScene");
        }
    }
}
