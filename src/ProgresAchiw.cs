/*
 * Loads one achievement's saved progress and its three thresholds, then counts how many are
 * reached. That count is a rank from 0 to 3, which indexes rankName and cupRank.
 */
using UnityEngine;

public class ProgresAchiw : MonoBehaviour {

    public string progAchiwName;
    public int progress;
    //0 - nic, 1 - bron, 2 - sre, 3 - zel
    public Sprite[] cupRank;
    public int actualRank;
    public int id;
    public int[] scoreToRank = new int[3];
    public string[] rankName = { "unranked", "bronze", "silver", "gold"};

    // Use this for initialization
    void Start() {
        progress = SaveData.staUseGameData.achiws.achiwmentProgress[id];

        scoreToRank[0] = SaveData.staUseGameData.achiws.achiwmentRank3[id];
        scoreToRank[1] = SaveData.staUseGameData.achiws.achiwmentRank2[id];
        scoreToRank[2] = SaveData.staUseGameData.achiws.achiwmentRank1[id];

        ActualRank(progress);
    }

    /// <summary>
    /// Counts the thresholds reached, e.g. thresholds 10, 50 and 100 with progress 60 give rank 2,
    /// silver.
    /// </summary>
    void ActualRank(int progress) {
        int rank = 0;
        if (progress >= scoreToRank[0])
            rank++;
        if (progress >= scoreToRank[1])
            rank++;
        if (progress >= scoreToRank[2])
            rank++;

        actualRank = rank;
    }
}
