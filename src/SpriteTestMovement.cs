/*
 * Moves the object right in steps: a coroutine shifts the target one unit every 0.2 s, and Update
 * eases the position toward it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpriteTestMovement : MonoBehaviour {

    public Vector3 currentPosition,newPosition;
    public float timeToLerp;

	// Use this for initialization
	void Start () {
        currentPosition = gameObject.transform.position;
        newPosition = currentPosition;
        StartCoroutine(AddTransform());
    }
	
	// Update is called once per frame
	void Update () {
        // Each frame covers the fraction timeToLerp times deltaTime of the remaining gap. A gap
        // above 5 units snaps straight to the target.
        gameObject.transform.position = Vector3.Lerp(gameObject.transform.position, newPosition, timeToLerp * Time.deltaTime);

        if (Vector3.Distance(transform.position, newPosition) > 5f)
            gameObject.transform.position = newPosition;
    }

    IEnumerator AddTransform() {
        while (true) {
            newPosition += Vector3.right;
            currentPosition = transform.position;
            yield return new WaitForSeconds(0.2f);
        }
    }
}
