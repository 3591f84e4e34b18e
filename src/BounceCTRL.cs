/*
 * A bounce pad that plays a stepped animation on contact. It launches the other body straight up
 * at forceBounce, plays a sound and counts the bounce in stats slot 14.
 */
using UnityEngine;

public class BounceCTRL : MonoBehaviour {
	Animator anim;
	public float forceBounce;

	void Start () {
		anim = GetComponent<Animator> ();
		GetComponent<SpriteRenderer> ().sortingOrder = -1;
	}
	
	void OnCollisionEnter2D(Collision2D  other){
		anim.SetBool ("isStepped", true);
		// This replaces the whole velocity, so horizontal motion is lost. The other object needs a
		// Rigidbody2D.
		other.gameObject.GetComponent<Rigidbody2D> ().velocity = new Vector2 (0, forceBounce);
		GetComponent<AudioSource>().Play ();

		SaveData.staUseGameData.achiws.stats [14]++;

	}

	void OnCollisionExit2D(Collision2D  other){
		anim.SetBool ("isStepped", false);
	}
}
