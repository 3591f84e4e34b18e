/*
 * Serializable profile that SaveData saves and loads whole: currencies, bought outfit IDs, mode
 * and level selection, achievements, per-player records and options. The constructor builds iTab
 * players named "Player 1" upward with input slot equal to their index, and switches off the
 * second and fourth. A profile read back by BinaryFormatter runs neither the constructor nor the
 * field initializers, so every value comes from the file.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class GameDataClass
{
    public GameDataClass(int iTab)
    {
        this.playerData = new PlayerData[iTab];
        for (int i = 0; i < iTab; i++)
        {
            this.playerData[i] = new PlayerData();
            this.playerData[i].inputChoose = i;
            this.playerData[i].playerName = "Player " + (i + 1);
            if (i == 1)
            {
                this.playerData[i].isPlayerOn = false;
            }
            if (i == 3)
            {
                this.playerData[i].isPlayerOn = false;
            }
        }
        // Always six entries, whatever iTab is.
        this.inputToPlayer = new int[]
        {
            0,
            1,
            2,
            3,
            2,
            3,
        };
    }

    public float money;

    /// <summary>
    /// These lists have no initializer, so they start null in a newly constructed profile.
    /// </summary>
    public List<int> boughtHats;

    public List<int> boughtShirts;

    public List<int> boughtSuits;

    public float premiumMoney;

    public int modeID;

    public bool networkMode;

    public int lvlSelectionID;

    public Achievements achiws = new Achievements();

    public int countPlayer = 2;

    public int gameStyleID;

    public int progStartFrom = 5;

    public int starToWin = 3;

    public int startPosCount = 1;

    public int[] selectionSetlist;

    public int slectionSetlistID;

    public int[] lvlMultiNormalCoopBestStars = new int[40];

    public float multiCoopRecord;

    public bool isUse;

    public int[] inputToPlayer;

    public string nameRoomTemp = "Room";

    public PlayerData[] playerData;

    public bool multiPlayerEnd1Game;

    public bool multiPlayerEndLevel;

    public bool singlePlayerMode = true;

    public OptionsStr Options = new OptionsStr();
}
