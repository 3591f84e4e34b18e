/*
 * Moves the spectator camera to the next player each time ChangePlayer is called, and wraps around
 * after the last one.
 */
using UnityEngine;

public class ChangeSeePlayer : MonoBehaviour
{
    int watchedIndex;

    void Start()
    {
    }

    public void ChangePlayer()
    {
        PlayerNetOptions[] playerOptions = FindObjectsOfType<PlayerNetOptions>();
        if (playerOptions.Length > 0)
        {
            // The index is increased before use, so with 3 players successive calls show index 1,
            // 2, 0.
            watchedIndex++;
            if (watchedIndex > (playerOptions.Length - 1))
            {
                watchedIndex = 0;
            }
            CameraFollow.instance.cel = playerOptions[watchedIndex].gameObject;
            // The camera takes only the player's x; y stays 0 and z stays -10.
            CameraFollow.instance.transform.position = new Vector3(playerOptions[watchedIndex].transform.position.x, 0, -10f);
            ScrollingObjectMulti.instance.CountScrollScene();
        }
    }
}
