/*
 * Handles leaving and losing the Photon connection during a networked game. ownDisconect tells
 * OnDisconnectedFromPhoton whether the drop was asked for: a requested disconnect or leaving the
 * room turns network mode off and loads EmptyLoadScene with reload index 1, while an unrequested
 * drop starts the RejoinRoom coroutine. UpdateTTLs writes a room property while the client is
 * still connected.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.UI;
using ExitGames.Client.Photon;

public class GamePhotonManager : Photon.MonoBehaviour
{
    bool ownDisconect;
    public static bool isGameStart = false;
    public static Vector3 temScalePlayer;

    public Text reconnectObj;

    void Start(){
        isGameStart = false;
    }

    public void DisconnectPlayer()
    {
        // Set before disconnecting so the OnDisconnectedFromPhoton callback takes the leave path
        // instead of trying to rejoin.
        ownDisconect = true;
        if (PhotonNetwork.connected)
        {
            // The room property is written before Disconnect, since it cannot be sent once the
            // connection is closed.
            UpdateTTLs(1);
            PhotonNetwork.Disconnect();
        }
        else
        {
            SaveData.staUseGameData.networkMode = false;
            RestartLevelScene.sceneReloadIndex = 1;
            SceneManager.LoadScene("EmptyLoadScene");
        }
    }




     public virtual void OnJoinedRoom()
     {
         print("joinedDD");
     }


    void OnDisconnectedFromPhoton()
    {
          if (!ownDisconect)
          {
            StartCoroutine("RejoinRoom");

          }


          else
          {
            SaveData.staUseGameData.networkMode = false;
            RestartLevelScene.sceneReloadIndex = 1;
            SceneManager.LoadScene("EmptyLoadScene");
          }
    }

    public virtual void OnLeftRoom()
     {
        ownDisconect = true;
        UpdateTTLs(1);
        PhotonNetwork.Disconnect();
        SaveData.staUseGameData.networkMode = false;
        RestartLevelScene.sceneReloadIndex = 1;
        SceneManager.LoadScene("EmptyLoadScene");
     }

    /// <summary>
    /// Calls ReconnectAndRejoin once a second for up to 20 seconds and shows the countdown after
    /// the translated recon text. If still disconnected after the loop it leaves network mode and
    /// loads EmptyLoadScene; in either case the reconnect text is hidden at the end.
    /// </summary>
    public IEnumerator RejoinRoom()
    {
        int time = 20;
        print("rejoin");
        reconnectObj.gameObject.SetActive(true);
        // A rejoin that starts connects later, so the loop ends only once connected.
        while (time > 0 && !PhotonNetwork.connected)
        { 
            PhotonNetwork.ReconnectAndRejoin();
            yield return new WaitForSeconds(1.0f);
            time--;
            reconnectObj.text = TranslationManager.languageDictionary["recon"] + System.Environment.NewLine + time;
        }
        if (!PhotonNetwork.connected)
        {
            SaveData.staUseGameData.networkMode = false;
            RestartLevelScene.sceneReloadIndex = 1;
            SceneManager.LoadScene("EmptyLoadScene");
        }
        reconnectObj.gameObject.SetActive(false);
    }

    public void UpdateTTLs(int playerTTL)
    {
        print("ttl");
        // Capacity 2 is only the initial size; one entry is added, keyed by the byte 246, holding
        // playerTTL.
        ExitGames.Client.Photon.Hashtable props = new ExitGames.Client.Photon.Hashtable(2);
        props.Add((byte)246, playerTTL);
        PhotonNetwork.networkingPeer.OpSetPropertiesOfRoom(props);
        print("ttl2");
    }
}
