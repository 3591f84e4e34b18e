/*
 * Holds the achievement panel's UI references, which TreasureTrigger fills in.
 */
using UnityEngine;
using UnityEngine.UI;

public class TreasureCanvasScript : MonoBehaviour {

    public GameObject[] frames;
    public Text achiwmentName;
    public Text achiwmentRank;
    public Image cup;
    public Text[] scoreToRank;
    public Text score;
}
