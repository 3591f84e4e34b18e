/*
 * Moves this object along its local x axis at speedMove units per second. World y stays pinned to
 * its starting height and z to 0.
 */
using UnityEngine;

public class MoonFireMove : MonoBehaviour
{

    private float yPos;
    public PlayerManager playerScript;

    public float speedMove;

    void Start()
    {
        yPos = transform.position.y;
    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(speedMove * Time.deltaTime, 0f, 0f);
        transform.position = new Vector3(transform.position.x, yPos, 0f);
    }
}
