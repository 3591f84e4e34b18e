/*
 * On start sets the PlayerPrefs keys Level1 and Level2 to 1.
 */
using UnityEngine;

public class GameDataLoad : MonoBehaviour
{
    private void Start()
    {
        PlayerPrefs.SetInt("Level1", 1);
        PlayerPrefs.SetInt("Level2", 1);
    }
}
