/*
 * Keeps an endless background ahead of the player by recycling a ring of child pieces. Start
 * collects the children in order. Update calls ScrollRight whenever the player passes
 * backgroundSize beyond the last trigger point. ScrollRight spawns the next random scene from
 * RandomSceneScroll.sceneRandEndlArray at the right edge, matches its animators to the previous
 * piece and destroys the leftmost piece. CountScrollScene rebuilds three pieces around the
 * player's current position, and it writes slots 0 to 2 only.
 */
using UnityEngine;

public class ScrollingObjectMulti : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last instance to wake is the one other code reaches.
    /// </summary>
    public static ScrollingObjectMulti instance;
	float viewZone = 10;
	Transform cameraTransform;
	Transform[] layers;
	/// <summary>
	/// The x of the first piece at start; CountScrollScene places rebuilt pieces from this origin.
	/// </summary>
	float firstLayerPosX; // for rand scene
	/// <summary>
	/// Slots in layers that hold the leftmost and rightmost pieces; both wrap around the array.
	/// </summary>
	int leftIndex, rightIndex;
	public float backgroundSize;
	public Transform player;
	/// <summary>
	/// playerStartPosX is the x where the last scroll fired. playerFirstStartPosX is the spawn x
	/// that CountScrollScene measures from.
	/// </summary>
	float playerStartPosX, playerFirstStartPosX;// for rand scene

	public GameObject[] prefBackgrundAll;
	GameObject prefBackTemp;
	// animator
	float animPlayFrame;
	/// <summary>
	/// The next entry of sceneRandEndlArray to spawn.
	/// </summary>
	public int nrScrollScene;

	void Awake() {
		instance = this;
	}

	// Use this for initialization
	void Start ()
	{
		cameraTransform = Camera.main.transform;
		playerStartPosX = playerFirstStartPosX = player.position.x;
		layers = new Transform[transform.childCount];
		for (int i = 0; i < transform.childCount; i++) {
			layers[i] = transform.GetChild(i);
		}
		rightIndex = layers.Length - 1;
		leftIndex = 0;
		// ScrollRight reads the Animator on child 0 of this object, so the last child needs one
		// there.
		prefBackTemp = layers[layers.Length - 1].gameObject;
		firstLayerPosX = layers[0].position.x;
	}
		
	void ScrollLeft ()
	{
		layers[rightIndex].position = new Vector3(layers[leftIndex].position.x - backgroundSize, layers[rightIndex].position.y, layers[rightIndex].position.z);		

		leftIndex = rightIndex;
		rightIndex--;
		if (rightIndex < 0)
			rightIndex = layers.Length - 1;
	}
	
	/// <summary>
	/// The new piece goes one backgroundSize right of the rightmost piece: a rightmost piece at 40
	/// with size 20 puts it at 60.
	/// </summary>
	void ScrollRight ()
	{
		// pauza klasyczna przy zmianie sceny
		Animator animator = prefBackTemp.transform.GetChild(0).gameObject.GetComponent<Animator>();
        // Copies the previous piece's playback position to children 0 and 1 of the new piece, so
        // their animations continue in phase.
        animPlayFrame = animator.GetCurrentAnimatorStateInfo(0).normalizedTime;
		prefBackTemp = Instantiate(prefBackgrundAll[RandomSceneScroll.sceneRandEndlArray[nrScrollScene]],
			new Vector3(layers[rightIndex].position.x + backgroundSize, layers[rightIndex].position.y, layers[rightIndex].position.z),
			Quaternion.identity);

		nrScrollScene++;
		// pauzowanie animatorow
		animator = prefBackTemp.transform.GetChild(0).gameObject.GetComponent<Animator>();
		animator.Play(animator.GetCurrentAnimatorStateInfo(0).fullPathHash, -1, animPlayFrame);
		animator = prefBackTemp.transform.GetChild(1).gameObject.GetComponent<Animator>();
		animator.Play(animator.GetCurrentAnimatorStateInfo(0).fullPathHash, -1, animPlayFrame);
		// With three slots, left 0 and right 2: slot 0 is replaced by the new piece, which becomes
		// right 0, and left moves to 1.
		Destroy(layers[leftIndex].gameObject);
		layers[leftIndex] = prefBackTemp.transform;

		rightIndex = leftIndex;
		leftIndex++;
		if(leftIndex == layers.Length)
			leftIndex = 0;
	}

	// Update is called once per frame
	void Update ()
	{
		// With a start of 0 and a size of 20, this fires once x is past 20. The next trigger is
		// measured from the player's x at that moment, not from 20.
		if (player.position.x > playerStartPosX + backgroundSize) {
			playerStartPosX = player.position.x;
			ScrollRight();
		}
	}

	Vector3 nextScene;
	public void CountScrollScene() {
		
		// eliminowanie buga przy 2 torzyzkach
		for (int i = 0; i < layers.Length; i++) {
				// Clears every current piece first; Destroy takes effect at the end of the frame.
				Destroy(layers[i].gameObject);
		}
		// The number of whole sizes passed since spawn, truncated: a player 75 past spawn with a
		// size of 20 gives 3.
		nrScrollScene = (int)((player.position.x - playerFirstStartPosX)/backgroundSize);

		if(nrScrollScene > 3) { //B&L
			Debug.Log("NscrollSc " + (nrScrollScene - 4));
			nextScene = new Vector3(firstLayerPosX
				+ (nrScrollScene - 1) * backgroundSize, -1, 0);
			// Builds the pieces ScrollRight leaves after nrScrollScene - 1 scenes, and Update adds
			// the next one, so the same scenes come back.
			prefBackTemp = Instantiate(prefBackgrundAll[RandomSceneScroll.sceneRandEndlArray[nrScrollScene - 4]], nextScene, Quaternion.identity);
			layers[0] = prefBackTemp.transform;
			
			nextScene = new Vector3(firstLayerPosX
				+ (nrScrollScene) * backgroundSize, -1, 0);
			prefBackTemp = Instantiate(prefBackgrundAll[RandomSceneScroll.sceneRandEndlArray[nrScrollScene - 3]], nextScene, Quaternion.identity);
			layers[1] = prefBackTemp.transform;

			nextScene = new Vector3(firstLayerPosX
				+ (nrScrollScene + 1) * backgroundSize, -1, 0);
			prefBackTemp = Instantiate(prefBackgrundAll[RandomSceneScroll.sceneRandEndlArray[nrScrollScene - 2]], nextScene, Quaternion.identity);
			layers[2] = prefBackTemp.transform;

			// With 5 sizes passed: the pieces at offsets 4, 5 and 6 use entries 1, 2 and 3,
			// nrScrollScene becomes 4 and the trigger point is spawn + 3 sizes.
			nrScrollScene --;
			playerStartPosX = playerFirstStartPosX + (backgroundSize * (nrScrollScene - 1));
		}
		else if(nrScrollScene > 1) { //B&B
				nextScene = new Vector3(firstLayerPosX + 2 * backgroundSize, -1, 0);
				prefBackTemp = Instantiate(prefBackgrundAll[5], nextScene, Quaternion.identity);
				layers[0] = prefBackTemp.transform;
				
				nextScene = new Vector3(firstLayerPosX + 3 * backgroundSize, -1, 0);
				prefBackTemp = Instantiate(prefBackgrundAll[RandomSceneScroll.sceneRandEndlArray[0]], nextScene, Quaternion.identity);
				layers[1] = prefBackTemp.transform;
				nextScene = new Vector3(firstLayerPosX + 4 * backgroundSize, -1, 0);
				prefBackTemp = Instantiate(prefBackgrundAll[RandomSceneScroll.sceneRandEndlArray[1]], nextScene, Quaternion.identity);
				layers[2] = prefBackTemp.transform;
				nrScrollScene = 2;
				playerStartPosX = playerFirstStartPosX + (backgroundSize * 2);
		}
		else if(nrScrollScene > 0) { // L&B
				nextScene = new Vector3(firstLayerPosX + backgroundSize, -1, 0);
				prefBackTemp = Instantiate(prefBackgrundAll[5], nextScene, Quaternion.identity);
				layers[0] = prefBackTemp.transform;
				
				nextScene = new Vector3(firstLayerPosX + 2 * backgroundSize, -1, 0);
				prefBackTemp = Instantiate(prefBackgrundAll[5], nextScene, Quaternion.identity);
				layers[1] = prefBackTemp.transform;

				nextScene = new Vector3(firstLayerPosX + 3 * backgroundSize, -1, 0);
				prefBackTemp = Instantiate(prefBackgrundAll[RandomSceneScroll.sceneRandEndlArray[0]], nextScene, Quaternion.identity);
				layers[2] = prefBackTemp.transform;
				nrScrollScene = 1;
				playerStartPosX = playerFirstStartPosX + backgroundSize;
		}
		else { // B&B
			nextScene = new Vector3(firstLayerPosX, -1, 0);
			prefBackTemp = Instantiate(prefBackgrundAll[5], nextScene, Quaternion.identity);
			layers[0] = prefBackTemp.transform;
				
			nextScene = new Vector3(firstLayerPosX + backgroundSize, -1, 0);
			prefBackTemp = Instantiate(prefBackgrundAll[5], nextScene, Quaternion.identity);
			layers[1] = prefBackTemp.transform;
				
			nextScene = new Vector3(firstLayerPosX + 2 * backgroundSize, -1, 0);
			prefBackTemp = Instantiate(prefBackgrundAll[5], nextScene, Quaternion.identity);
			layers[2] = prefBackTemp.transform;
			nrScrollScene = 0;
			playerStartPosX = playerFirstStartPosX;
		}
		// The rebuilt slots run left to right from 0 to 2.
		rightIndex = 2;
		leftIndex = 0;
	}
}
