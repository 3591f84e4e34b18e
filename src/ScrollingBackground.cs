/*
 * Keeps a row of child tiles, spaced backgroundSize apart, under the player by wrapping the end
 * tile across: once the player is more than backgroundSize from the x of the last wrap, the tile
 * on the far side moves to the near end. leftIndex and rightIndex form a ring over the children,
 * so the children must start ordered left to right.
 */
using UnityEngine;

public class ScrollingBackground : MonoBehaviour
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
    }

    private void ScrollLeft()
    {
        // Example with three tiles, left 0 and right 2: tile 2 moves to tile 0's x minus
        // backgroundSize, then left becomes 2 and right 1.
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
        this.layers[this.leftIndex].position = new Vector3(this.layers[this.rightIndex].position.x + this.backgroundSize, this.layers[this.rightIndex].position.y, this.layers[this.rightIndex].position.z);
        this.rightIndex = this.leftIndex;
        this.leftIndex++;
        if (this.leftIndex == this.layers.Length)
        {
            this.leftIndex = 0;
        }
    }

    private void Update()
    {
        // At most one wrap happens per frame.
        if (this.player.position.x > this.playerStartPosX + this.backgroundSize)
        {
            this.playerStartPosX = this.player.position.x;
            this.ScrollRight();
            return;
        }
        if (this.player.position.x < this.playerStartPosX - this.backgroundSize)
        {
            this.ScrollLeft();
            this.playerStartPosX = this.player.position.x;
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
}
