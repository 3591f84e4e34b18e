/*
 * Serializable per-player profile record: name, active flag, input slot, round flags, star points,
 * outfit IDs.
 */
using System;

[Serializable]
public class PlayerData
{
    public string playerName = "Player";

    public bool isPlayerOn = true;

    public int inputChoose;

    public bool isPlayerDie;

    public bool isPlayerEnd;

    public int multPoinsStar;

    public int hatID;

    public int shirtID;

    public int suitID;
}
