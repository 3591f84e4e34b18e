/*
 * On Android, shows the mobile caption object and deactivates this one instead.
 */
using UnityEngine;

public class NapisyWPierwszylLvlu : MonoBehaviour {

    public GameObject napisMobile;

    void Start() {
        if (Application.platform == RuntimePlatform.Android) {
            napisMobile.SetActive(true);

            gameObject.SetActive(false);
        }

    }
}
