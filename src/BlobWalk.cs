/*
 * Paces an enemy left and right at speed 1 between startPoz - krokiLewo and startPoz + krokiPrawo,
 * flipping its sprite at each bound. Endless mode is gameStyleID 0. In networked play outside
 * endless mode it stops moving while the level timer is paused, and its death is sent to every
 * client.
 */
using UnityEngine;

public class BlobWalk : MonoBehaviour {
	Rigidbody2D rb;
	float ruch;
	public float krokiPrawo, krokiLewo;
	float startPoz;
	float oldPozX;
	bool endlesMode = false;
	float count = 0;

	void Start () {
		rb = GetComponent<Rigidbody2D>();
		ruch = 1;
		startPoz = transform.position.x;
		oldPozX = transform.position.x;
		

		if (SaveData.staUseGameData.gameStyleID == 0) {
			endlesMode = true;
		}
	}
	
	void FixedUpdate () {
		if (SaveData.staUseGameData.networkMode && !endlesMode) {
			if (LevelTimerNet.instance.paused == true)
			{
				return;
			}
		}

		rb.velocity = new Vector3 (ruch, rb.velocity.y, 0);

		// The scale-sign check makes it flip once on crossing a bound. Without it, it would flip
		// every step while still past the bound.
		if (transform.position.x > startPoz + krokiPrawo) {
			if (transform.localScale.x > 0)
				Flip ();
		}
		if (transform.position.x < startPoz - krokiLewo) {
			if (transform.localScale.x < 0)
				Flip ();
		}
	}

	void Flip(){
		ruch = -ruch;
		Vector3 ts = transform.localScale;
		ts.x *= -1;
		transform.localScale = ts;
	}

	/// <summary>
	/// Adds one fixed step each call and returns true once count reaches sekTime, then starts over
	/// from zero.
	/// </summary>
	bool Timer(float sekTime){
		
		count += Time.fixedDeltaTime;
		if (count >= sekTime) {
			count = 0;
			return true;
		}
		else
			return false;
	}

	/// <summary>
	/// Removes colliders and renderer at once but keeps the object 2 s so its child particles can
	/// play. Networked, the same steps run on every client through KillBlobNet.
	/// </summary>
	public void KillBlob(){
		if (SaveData.staUseGameData.networkMode && !endlesMode)
			GetComponent<PhotonView> ().RPC ("KillBlobNet", PhotonTargets.All);
		else {
			Destroy (this.gameObject, 2);
			this.GetComponentInChildren<ParticleSystem>().Play();
			foreach (BoxCollider2D box2D in GetComponents <BoxCollider2D>()) {
				Destroy (box2D);
			}

			Destroy (GetComponent<SpriteRenderer> ());
		}
	}

	[PunRPC]
	public void KillBlobNet()
	{
		Destroy(this.gameObject, 2);
		this.GetComponentInChildren<ParticleSystem>().Play();
		foreach (BoxCollider2D box2D in GetComponents <BoxCollider2D>()) {
			Destroy (box2D);
		}

		Destroy (GetComponent<SpriteRenderer> ());
	}
}
