using Steamworks;

/// <summary>
/// Reports the profile's achievements to the platform (Steam), only while Steam is running.
/// </summary>
public static class Achievments
{
    /// <summary>
    /// Reports every rank that progress counter index has reached, counted against the same three
    /// thresholds as ProgresAchiw: 1 bronze, 2 silver, 3 gold.
    /// </summary>
    public static void SetRankAchievment(int index)
    {
        if (!SteamManager.Initialized)
            return;
        Achievements achiws = SaveData.staUseGameData.achiws;
        int progress = achiws.achiwmentProgress[index];
        int rank = 0;
        if (progress >= achiws.achiwmentRank3[index])
            rank++;
        if (progress >= achiws.achiwmentRank2[index])
            rank++;
        if (progress >= achiws.achiwmentRank1[index])
            rank++;
        for (int i = 1; i <= rank; i++)
            SteamUserStats.SetAchievement("PROGRESS_" + index + "_" + i);
        SteamUserStats.StoreStats();
    }

    public static void SetSingleAchievment(int index)
    {
        if (!SteamManager.Initialized)
            return;
        SteamUserStats.SetAchievement("SINGLE_" + index);
        SteamUserStats.StoreStats();
    }
}
