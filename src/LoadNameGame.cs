/*
 * Shows player playerNr's stored name in this object's Text on start.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadNameGame : MonoBehaviour
{
    private void Start()
    {
        base.GetComponent<Text>().text = SaveData.staUseGameData.playerData[this.playerNr].playerName;
    }

    public int playerNr;
}
