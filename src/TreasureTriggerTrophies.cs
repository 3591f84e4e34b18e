/*
 * Uses the same zoom as the other treasure triggers but only toggles the back button. Entering
 * zooms in to size 4 over about 2 s and hides the button. Leaving zooms out to size 5 in about 0.2
 * s and shows it again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TreasureTriggerTrophies : MonoBehaviour {

    public GameObject backButton;
    private void OnTriggerEnter2D(Collider2D other) {
        if (other.tag == "Player") {
            StopAllCoroutines();
            StartCoroutine(Zoom(4, 0.5f));
            backButton.SetActive(false);
        }
    }

    private void OnTriggerExit2D(Collider2D other) {
        if (other.tag == "Player") {
            StopAllCoroutines();
            StartCoroutine(Zoom(5, 5));
            backButton.SetActive(true);
        }
    }

    IEnumerator Zoom(int targetSize, float speed) {
        float t = 0;
        while (t <= 1.0f) {
            Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, targetSize, t);
            yield return new WaitForEndOfFrame();
            t += Time.deltaTime * speed;
        }
    }
}
