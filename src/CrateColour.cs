using UnityEngine;

public class CrateColour : MonoBehaviour {

    // Use this for initialization
    void Start () 
    {
        // Picks a random crate sprite and tint from the CrateHolder on GAMECTRL. Integer
        // Random.Range excludes its max, so any sprite can be chosen.
        GetComponent<SpriteRenderer> ().sprite = GameObject.Find ("GAMECTRL").GetComponent<CrateHolder> ().crates [Random.Range(0, GameObject.Find ("GAMECTRL").GetComponent<CrateHolder> ().crates.Length)];
        GetComponent<SpriteRenderer> ().color = Random.ColorHSV (0.05f, 0.2f, 0f, 0.4f, 1f, 1f, 1f, 1f);
    }

}
