/*
 * Starts the TextAnimationColor animation when a collider tagged Player enters the trigger. On
 * exit it stops the animation and removes itself, so the effect plays once.
 */
using UnityEngine;

public class TextTrigger : MonoBehaviour {

    TextAnimationColor scriptColor;
	// Use this for initialization
	void Start () {
        scriptColor = GetComponent<TextAnimationColor>();
	}

   private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag== "Player")
        {
            scriptColor.coroutOn = true;
            scriptColor.StartCoroutColor();
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            scriptColor.coroutOn = false;
            // Only this component is removed; the text and its animation script stay.
            Destroy(this);
        }
    }

}
