/*
 * Rebuilds a numbered list of Photon rooms as child rows on joining the lobby and on every room
 * list update, clearing the old rows first. Each row shows the room name, mode, game style, player
 * count and "star" property, and keeps the room name for joining.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadRoomList : Photon.MonoBehaviour 
{

    public GameObject roomOnListPref;
    int modeID;
    int lvlSelectionID;
    int gameStyleID;
    string[] modeName = new string[] { "Versus", "Cooperation" };
    string[] lvlSelectionName = new string[] { "Random", "Selection", "Progress" };
    string[] gameStyleName = new string[] { "Endless", "Normal" };

    void Start()
    {

    }

    public void RoomListInstance()
    {
        ClearRoomList();
        int roomCount = 0;
        foreach (var room in PhotonNetwork.GetRoomList())
        {
            ++roomCount;
            GameObject obj = Instantiate(roomOnListPref, gameObject.transform);
            obj.GetComponent<RoomOnList>().roomNameUI.text = roomCount + ". " + room.Name;

            // "mode" and "gamestyle" must be ints 0 or 1, since they index the two-name arrays.
            // For example, mode 1 with gamestyle 0 and 2 of 4 players reads "Cooperation Endless |
            // 2 / 4".
            modeID = (int)room.CustomProperties["mode"];
            gameStyleID = (int)room.CustomProperties["gamestyle"];

            obj.GetComponent<RoomOnList>().roomSetUI.text = modeName[modeID] + " " + gameStyleName[gameStyleID] + " | " + room.PlayerCount + " / " + room.MaxPlayers;
            obj.GetComponent<RoomOnList>().roomStarWin.text = room.CustomProperties["star"].ToString();
            obj.GetComponent<RoomOnList>().roomName = room.Name;
        }
    }

    public void ClearRoomList()
    {
        // Destroy takes effect at the end of the frame, so childCount stays fixed and every old
        // row is removed.
        for (int i = 0; i < transform.childCount; ++i)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
    }

    public virtual void OnJoinedLobby()
    {
        RoomListInstance();
    }

    public virtual void OnReceivedRoomListUpdate()
    {
        Debug.Log("OnReceivedRoomListUpdate");
        RoomListInstance();
    }

}
