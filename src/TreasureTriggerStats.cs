/*
 * Zooms the main camera in and shows the stats object while the player is inside the trigger. On
 * exit, it zooms out and restores the back button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TreasureTriggerStats : MonoBehaviour {
    public GameObject statGameObject;
    public GameObject backButton;

    private void OnTriggerEnter2D(Collider2D other) {
        if (other.tag == "Player") {
            // Cancels a zoom still running in the other direction, so only one coroutine sets
            // orthographicSize.
            StopAllCoroutines();
            StartCoroutine(Zoom(4, 0.5f));
            statGameObject.SetActive(true);
            backButton.SetActive(false);
        }
    }

    private void OnTriggerExit2D(Collider2D other) {
        if (other.tag == "Player") {
            StopAllCoroutines();
            StartCoroutine(Zoom(5, 5));
            statGameObject.SetActive(false);
            backButton.SetActive(true);
        }
    }

    /// <summary>
    /// Runs about 1/speed seconds: 2 s in, 0.2 s out.
    /// </summary>
    IEnumerator Zoom(int targetSize, float speed) {
        float t = 0;
        while (t <= 1.0f) {
            Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, targetSize, t);
            yield return new WaitForEndOfFrame();
            t += Time.deltaTime * speed;
        }
    }
}
