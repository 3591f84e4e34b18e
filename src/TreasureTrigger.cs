/*
 * When the player enters the trigger, shows the achievement panel filled from the ProgresAchiw on
 * this object. It also zooms the main camera in and swaps the back button for the frame. Leaving
 * the trigger reverses this and zooms back out. Panel texts come from
 * TranslationManager.languageDictionary.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TreasureTrigger : MonoBehaviour {

    public GameObject canvas;
    public TreasureCanvasScript canvScript;
    public ProgresAchiw progAchiw;
    public GameObject backButton;
    public GameObject frame;
    public UnityEngine.UI.Image cup;

    // Use this for initialization
    void Start() {
        canvScript = canvas.GetComponent<TreasureCanvasScript>();
        progAchiw = transform.GetComponent<ProgresAchiw>();
    }

    private void OnTriggerEnter2D(Collider2D other) {
        if (other.tag == "Player") {
            canvas.SetActive(true);
            ActualAchiw();
            // Stopping first ends a zoom still running from the exit, so two coroutines never
            // write orthographicSize at once.
            StopAllCoroutines();
            // Zooms to size 4 over about 2 s (speed 0.5). The exit zooms to 5 in about 0.2 s (speed
            // 5).
            StartCoroutine(Zoom(4, 0.5f));
            frame.SetActive(true);
            backButton.SetActive(false);
        }
    }

    private void OnTriggerExit2D(Collider2D other) {
        if (other.tag == "Player") {
            canvas.SetActive(false);
            StopAllCoroutines();
            StartCoroutine(Zoom(5, 5));
            frame.SetActive(false);
            backButton.SetActive(true);

        }
    }

    void ActualAchiw() {
        canvScript.achiwmentName.text = TranslationManager.languageDictionary[progAchiw.progAchiwName];
        // actualRank, from 0 to 3, is set in ProgresAchiw's Start and indexes both rankName and
        // cupRank, so cupRank needs four sprites.
        canvScript.achiwmentRank.text = TranslationManager.languageDictionary[progAchiw.rankName[progAchiw.actualRank]];
        canvScript.score.text = TranslationManager.languageDictionary["yousco"] + "\r\n" + progAchiw.progress;
        canvScript.scoreToRank[0].text = TranslationManager.languageDictionary["scobronz"] + "\r\n" + progAchiw.scoreToRank[0];
        canvScript.scoreToRank[1].text = TranslationManager.languageDictionary["scosilv"] + "\r\n" + progAchiw.scoreToRank[1];
        canvScript.scoreToRank[2].text = TranslationManager.languageDictionary["scogold"] + "\r\n" + progAchiw.scoreToRank[2];
        canvScript.cup.sprite = progAchiw.cupRank[progAchiw.actualRank];
    }

    /// <summary>
    /// Each frame lerps from the current size toward targetSize by a growing t, so the loop lasts
    /// about 1/speed seconds.
    /// </summary>
    IEnumerator Zoom(int targetSize, float speed) {
        float t = 0;
        while (t <= 1.0f) {
            // Lerping from the current size rather than the starting size makes the change fast
            // early and slow near the end.
            Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, targetSize, t);
            yield return new WaitForEndOfFrame();
            t += Time.deltaTime * speed;
        }
        yield return null;
    }
}
