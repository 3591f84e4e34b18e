/*
 * After a one-second delay, reloads the scene stored in the static sceneReloadIndex, used as a
 * build index when it holds an int and as a scene name otherwise.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class RestartLevelScene : Photon.MonoBehaviour
{
    public static object sceneReloadIndex;

    void Start()
    {
        Invoke("LoadSc", 1);
    }
	
   void LoadSc()
    {
        if (sceneReloadIndex is int)
        {
            if (SaveData.staUseGameData.networkMode)
            {
                // In network mode only the master client loads, through PhotonNetwork.LoadLevel;
                // other clients do nothing here.
                if (PhotonNetwork.isMasterClient)
                {
                    PhotonNetwork.LoadLevel((int)sceneReloadIndex);
                }
            }
            else
            {
                SceneManager.LoadSceneAsync((int)sceneReloadIndex);
            }
        }
        else
        {
            if (SaveData.staUseGameData.networkMode)
            {
                if (PhotonNetwork.isMasterClient)
                {
                    PhotonNetwork.LoadLevel((string)sceneReloadIndex);
                }
            }
            else
            {
                SceneManager.LoadSceneAsync((string)sceneReloadIndex);
            }
        }
    }
}
