/*
 * Shows the stored best endless score for mode id, or 0 when none is saved.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndlessShowScoreMenu : MonoBehaviour {

    public int id;

	// Use this for initialization
	void Start () 
    {
        GetComponent<Text>().text = "" + PlayerPrefs.GetInt("bestScoreAppleEndless" + id);
	}
}
