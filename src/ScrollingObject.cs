/*
 * Scrolls a background rightward by replacing tiles: each time the player advances more than
 * backgroundSize past the last trigger x, a new tile is instantiated right of the rightmost one
 * and the leftmost is destroyed. Once timeToRandomScene seconds have accumulated, the next tile
 * comes from prefBackgrundGold and the timer restarts. Each new tile's two animations start at the
 * normalized time of the previous newest tile, so motion stays in step.
 */
using System;
using UnityEngine;

public class ScrollingObject : MonoBehaviour
{
    private void Start()
    {
        this.cameraTransform = Camera.main.transform;
        this.playerStartPosX = this.player.position.x;
        this.layers = new Transform[base.transform.childCount];
        for (int i = 0; i < base.transform.childCount; i++)
        {
            this.layers[i] = base.transform.GetChild(i);
        }
        this.rightIndex = this.layers.Length - 1;
        this.leftIndex = 0;
        // The last child counts as the newest tile, so its child 0 needs an Animator.
        this.prefBackTemp = this.layers[this.layers.Length - 1].gameObject;
    }

    private void ScrollLeft()
    {
        this.layers[this.rightIndex].position = new Vector3(this.layers[this.leftIndex].position.x - this.backgroundSize, this.layers[this.rightIndex].position.y, this.layers[this.rightIndex].position.z);
        this.leftIndex = this.rightIndex;
        this.rightIndex--;
        if (this.rightIndex < 0)
        {
            this.rightIndex = this.layers.Length - 1;
        }
    }

    private void ScrollRight()
    {
        // Child 0 of prefBackTemp, and children 0 and 1 of every prefab, must carry an Animator.
        Animator animator = this.prefBackTemp.transform.GetChild(0).gameObject.GetComponent<Animator>();
        this.animPlayFrame = animator.GetCurrentAnimatorStateInfo(0).normalizedTime;
        if (this.tempTimeRScen > this.timeToRandomScene)
        {
            // No parent is given, so new tiles are scene roots, not children of this object.
            this.prefBackTemp = UnityEngine.Object.Instantiate<GameObject>(this.prefBackgrundGold[UnityEngine.Random.Range(0, this.prefBackgrundGold.Length)], new Vector3(this.layers[this.rightIndex].position.x + this.backgroundSize, this.layers[this.rightIndex].position.y, this.layers[this.rightIndex].position.z), Quaternion.identity);
            this.tempTimeRScen = 0f;
        }
        else
        {
            this.prefBackTemp = UnityEngine.Object.Instantiate<GameObject>(this.prefBackgrund[UnityEngine.Random.Range(0, this.prefBackgrund.Length)], new Vector3(this.layers[this.rightIndex].position.x + this.backgroundSize, this.layers[this.rightIndex].position.y, this.layers[this.rightIndex].position.z), Quaternion.identity);
        }
        animator = this.prefBackTemp.transform.GetChild(0).gameObject.GetComponent<Animator>();
        animator.Play(animator.GetCurrentAnimatorStateInfo(0).fullPathHash, -1, this.animPlayFrame);
        animator = this.prefBackTemp.transform.GetChild(1).gameObject.GetComponent<Animator>();
        animator.Play(animator.GetCurrentAnimatorStateInfo(0).fullPathHash, -1, this.animPlayFrame);
        // Destroy is deferred to the end of the frame; the freed slot takes the new tile at once,
        // which becomes rightIndex.
        UnityEngine.Object.Destroy(this.layers[this.leftIndex].gameObject);
        this.layers[this.leftIndex] = this.prefBackTemp.transform;
        this.rightIndex = this.leftIndex;
        this.leftIndex++;
        if (this.leftIndex == this.layers.Length)
        {
            this.leftIndex = 0;
        }
    }

    private void Update()
    {
        // Example: with timeToRandomScene 30, the first scroll after 30 seconds of play picks a
        // gold tile.
        this.tempTimeRScen += Time.deltaTime;
        if (this.player.position.x > this.playerStartPosX + this.backgroundSize)
        {
            this.playerStartPosX = this.player.position.x;
            this.ScrollRight();
        }
    }

    private Transform cameraTransform;

    private Transform[] layers;

    private int leftIndex;

    private int rightIndex;

    public float backgroundSize;

    public Transform player;

    private float viewZone = 10f;

    private float playerStartPosX;

    public GameObject[] prefBackgrund;

    public GameObject[] prefBackgrundGold;

    public float timeToRandomScene;

    private float tempTimeRScen;

    private GameObject prefBackTemp;

    private float animPlayFrame;
}
