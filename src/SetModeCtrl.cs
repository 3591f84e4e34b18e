/*
 * Shows the VS objects when modeID is 0 and the co-op objects otherwise, and enables the level
 * object only outside network mode.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SetModeCtrl : MonoBehaviour {

    public GameObject sceneVS;
    public GameObject sceneCoop;
    public GameObject levelObject;



    void Awake() {
        if (SaveData.staUseGameData.modeID == 0) {
            sceneVS.SetActive(true);
        }
        else {
            sceneCoop.SetActive(true);
        }

        if (!SaveData.staUseGameData.networkMode) {
            levelObject.SetActive(true);
        }
    }

}
