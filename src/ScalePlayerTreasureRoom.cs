/*
 * Sets this object's local scale to the inspector value vTempScale on start.
 */
using UnityEngine;

public class ScalePlayerTreasureRoom : MonoBehaviour
{
    public Vector3 vTempScale;
    void Start()
    {
        transform.localScale = vTempScale;
    }
}
