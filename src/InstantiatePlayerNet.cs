/*
 * Spawns the local player's networked avatar when a scene starts inside a Photon room, points the
 * follow camera at it, and resets the player's score and custom properties for the round. Start
 * clears the static playerDie and playerEnd flags before the room check, so they are reset even
 * when no room is joined. Each prefab in PrefabsToInstantiate is then spawned by one of two paths
 * that differ only in the spawn point they use.
 */
using UnityEngine;
using System.Collections;

public class InstantiatePlayerNet : MonoBehaviour
{
    public bool instPlayerEndless;

    public Transform[] SpawnPositions;
    public GameObject[] PrefabsToInstantiate;

    /// <summary>
    /// Shared handle to the spawned avatar; when the array holds several prefabs, the last one
    /// spawned is what this holds.
    /// </summary>
    public static GameObject localPlayer;

    public GameObject cameraMy;

    public float PositionOffset = 2f;

    public static bool playerDie, playerEnd;

    void Start()
    {
        playerDie = false;
        playerEnd = false;
        if (PhotonNetwork.inRoom == false)
        {
            return;
        }

        if (PrefabsToInstantiate != null)
        {
            foreach (GameObject o in PrefabsToInstantiate)
            {
                if (instPlayerEndless)
                {
                    InstantiatePlayerEndless(o);
                }
                else
                {
                    InstantiatePlayerNormal(o);
                }
            }
        }
    }


    private void InstantiatePlayerEndless(GameObject o)
    {   
            // Endless mode puts every player at the first spawn point.
            localPlayer = PhotonNetwork.Instantiate(o.name, SpawnPositions[0].position, Quaternion.identity, 0);

            if(cameraMy != null)
            {
                cameraMy.GetComponent<CameraFollow>().cel = localPlayer;
            }

        PhotonNetwork.player.SetScore(0);
        //tworzemy słownik na nasze dane
        ExitGames.Client.Photon.Hashtable ht = new ExitGames.Client.Photon.Hashtable();
        // Seeds every key that the player scripts later overwrite on a win or loss, so each key
        // already exists with a neutral value.
        ht.Add("scoreGold", 0);
        ht.Add("time", 0f);
        ht.Add("playerEnd", false);
        ht.Add("playerLose", false);
        PhotonNetwork.player.SetCustomProperties(ht);        
    }

    private void InstantiatePlayerNormal(GameObject o)
    {
        // Photon actor IDs start at 1, so actor 1 uses SpawnPositions[0] and actor 2 uses
        // SpawnPositions[1]; the array needs an entry for every actor ID that can join.
        localPlayer = PhotonNetwork.Instantiate(o.name, SpawnPositions[(PhotonNetwork.player.ID - 1)].position, Quaternion.identity, 0);

        if (cameraMy != null)
        {
            cameraMy.GetComponent<CameraFollow>().cel = localPlayer;
        }

        PhotonNetwork.player.SetScore(0);
        //tworzemy słownik na nasze dane
        ExitGames.Client.Photon.Hashtable ht = new ExitGames.Client.Photon.Hashtable();
        ht.Add("scoreGold", 0);
        ht.Add("time", 0f);
        ht.Add("playerEnd", false);
        ht.Add("playerLose", false);
        PhotonNetwork.player.SetCustomProperties(ht);

    }
}
