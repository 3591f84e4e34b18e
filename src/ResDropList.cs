/*
 * Publishes the GameObject of the most recently enabled instance through a static field.
 */
using UnityEngine;

public class ResDropList : MonoBehaviour
{
    public static GameObject instance;

    void OnEnable()
    {
        instance = gameObject;
    }
}
