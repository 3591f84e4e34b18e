/*
 * Blinks a UI Text by alternating it between a single space and its stored text every flashTime
 * seconds while isFlashing is true. The text is captured after Translate.UpdateLocal runs, so the
 * localized string is what reappears.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class FlashingText : MonoBehaviour {

    Text flashingText;
    [HideInInspector]
    public string orginalText;
    public float flashTime;
    public bool isFlashing = false;

    // Use this for initialization
    void Start () {
        flashingText = GetComponent<Text>();

        if (GetComponent<Translate>() != null)
        {
            GetComponent<Translate>().UpdateLocal();
        }

        orginalText = flashingText.text;
        if (isFlashing)
        {
            StartCoroutine(FlashText());
        }
    }

    public void StartFlash()
    {
        // Re-captures the current text so that a change made after Start is what flashes.
        orginalText = flashingText.text;
        isFlashing = true;
        StartCoroutine(FlashText());
    }

    IEnumerator FlashText()
    {
        // Clearing isFlashing ends the loop only after a full cycle, so the text is left restored.
        while(isFlashing)
        {
            flashingText.text = " ";
            yield return new WaitForSeconds(flashTime);
            flashingText.text = orginalText;
            yield return new WaitForSeconds(flashTime);
        }
        
    }
}
