/*
 * Holds the texts of one room list row. ChooseRoom stores the row's room name in
 * PhotonNetworkManager.startRoomName; RefreshData rewrites only the player count.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class RoomOnList : MonoBehaviour {
    public Text roomNameUI;
    public Text roomSetUI;
    public Text roomStarWin;

    public string roomName;

    public void RefreshData(RoomInfo room)
    {
        roomSetUI.text = room.PlayerCount + " / " + room.MaxPlayers;
    }

    public void ChooseRoom()
    {
        PhotonNetworkManager.startRoomName = roomName;
    }
}
