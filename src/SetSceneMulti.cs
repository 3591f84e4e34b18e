/*
 * Activates one scene root in Awake: the network one in network mode, else the local single-player
 * one, else the local multiplayer one.
 */
using UnityEngine;

public class SetSceneMulti : MonoBehaviour {

    public GameObject sceneLocalSingle;
    public GameObject sceneLocal;
    public GameObject sceneNetwork;
    // Use this for initialization
    void Awake () {
        if (SaveData.staUseGameData.networkMode) {
            sceneNetwork.SetActive(true);
        }
        else if (SaveData.staUseGameData.singlePlayerMode) {
            sceneLocalSingle.SetActive(true);
        }
        else {
            sceneLocal.SetActive(true);
        }
	}

}
