using UnityEngine;

/// <summary>
/// Holds the mobile UI for the checkpoints; PlayerManagerAstro hands it over on Android.
/// </summary>
public class checkpoint_control : MonoBehaviour
{
    public GameObject MOBILEUI;
}
