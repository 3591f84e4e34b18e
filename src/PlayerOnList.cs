/*
 * Fills one row of the room's player list. RefreshData starts a coroutine that shows "Loading..."
 * for half a second and then the nickname. On the master, the kick button shows on every row but
 * the master's own; RemovePlayer writes a room property and then closes that player's connection.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ExitGames.Client.Photon;

public class PlayerOnList : MonoBehaviour {

    public Text PlayerNameText;
    public Text MasterText;
    public GameObject btnKick;

    private PhotonPlayer thisPlayer;
    Coroutine refreshCoroutine;

    System.Collections.IEnumerator RefreshDataIE(PhotonPlayer player)
    {
        thisPlayer = player;
        PlayerNameText.text = "Loading...";
        if (PhotonNetwork.isMasterClient)
        {
            btnKick.SetActive(true);
            btnKick.SetActive(!player.IsMasterClient);
        }
        // The host row reads HOST; the local player's row shows the translated "you" text in
        // green.
        if (player.isMasterClient)
        {
            MasterText.gameObject.SetActive(true);
            MasterText.text = "HOST";
        }
        else if (player.IsLocal)
        {
            MasterText.gameObject.SetActive(true);
            MasterText.text = TranslationManager.languageDictionary["you"];
            MasterText.color = Color.green;
        }

        yield return new WaitForSeconds(0.5f);
        PlayerNameText.text = player.NickName;



        yield return null;
    }

    public void RefreshData(PhotonPlayer player)
    {
        refreshCoroutine = StartCoroutine(RefreshDataIE(player));
    }

    public void RemovePlayer()
    {
        UpdateTTLs(1);
        PhotonNetwork.CloseConnection(thisPlayer);
    }

    public void UpdateTTLs(int playerTTL)
    {
        ExitGames.Client.Photon.Hashtable TTLsetter = new ExitGames.Client.Photon.Hashtable(2);
        // Sends the given value under room property key 246 in a two-slot Hashtable.
        TTLsetter.Add((byte)246, playerTTL);
        PhotonNetwork.networkingPeer.OpSetPropertiesOfRoom(TTLsetter, null, false);
    }
}
