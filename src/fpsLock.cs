/*
 * Sets the target frame rate at Start to the static framerate, 80 unless changed first.
 */
using UnityEngine;
using UnityEngine.UI;

public class fpsLock : MonoBehaviour
{
    public static int framerate = 80;

    void Start()
    {
        Application.targetFrameRate = framerate;
    }

    void Update()
    {
    }

}
