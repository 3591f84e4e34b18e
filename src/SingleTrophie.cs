/*
 * Hides this trophy unless the saved single-player achievement flag for achiwID is set.
 */
using UnityEngine;

public class SingleTrophie : MonoBehaviour {

    public int achiwID;

    // Use this for initialization
    void Start () {
        if (SaveData.staUseGameData.achiws.achiwmentsSingle[achiwID] == false)
            gameObject.SetActive(false);
    }
}
