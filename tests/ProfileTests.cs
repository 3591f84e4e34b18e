/*
 * Checks that the whole profile survives a save through GameExit and a load into a fresh
 * GameDataClass, that the per-slot resets clear only what they should, and that a data file
 * holding another type is refused. Saving and loading both use GameDataFile.data in the persistent
 * data path, which the last step overwrites.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

public class ProfileTests : EngineTest
{
    [Fact]
    public void WholeProfileSurvivesSaveAndLoadOtherTypesRefusedSlotsReset()
    {
        GameDataClass g = SaveData.staUseGameData;
        g.money = 750; g.premiumMoney = 12;
        g.boughtHats = new List<int> { 0, 3 }; g.boughtShirts = new List<int> { 0 }; g.boughtSuits = new List<int> { 0, 1 };
        g.playerData[2].playerName = "Ann"; g.playerData[2].hatID = 4; g.playerData[3].multPoinsStar = 2;
        g.achiws.achiwmentProgress[1] = 99; g.achiws.achiwmentsSingle[8] = true; g.achiws.stats[12] = 7;
        g.Options.language = 2; g.Options.lowGrapQuality = true; g.Options.musicOn = false;
        // Exiting the game saves the profile before asking the application to quit.
        Make<MainMenuControls>().GameExit();
        Assert.True(Application.quitRequested);

        SaveData.staUseGameData = new GameDataClass(6);
        SaveData.LoadLastProfile();
        g = SaveData.staUseGameData;
        Assert.Equal(750, g.money); Assert.Equal(12, g.premiumMoney);
        Assert.Equal(new[] { 0, 3 }, g.boughtHats); Assert.Equal(new[] { 0, 1 }, g.boughtSuits);
        Assert.Equal("Ann", g.playerData[2].playerName); Assert.Equal(4, g.playerData[2].hatID);
        Assert.Equal(99, g.achiws.achiwmentProgress[1]); Assert.True(g.achiws.achiwmentsSingle[8]); Assert.Equal(7, g.achiws.stats[12]);
        Assert.Equal(2, g.Options.language); Assert.True(g.Options.lowGrapQuality); Assert.False(g.Options.musicOn);

        foreach (PlayerData p in g.playerData) { p.isPlayerDie = p.isPlayerEnd = true; p.multPoinsStar = 2; }
        g.multiPlayerEnd1Game = g.multiPlayerEndLevel = true;
        // ResetPlayerData clears multiPlayerEndLevel and the die and end flags of the checked
        // slots 0 and 3, while slot 4 keeps its flag and star points stay.
        SaveData.ResetPlayerData();
        Assert.False(g.multiPlayerEndLevel); Assert.False(g.playerData[3].isPlayerDie); Assert.False(g.playerData[0].isPlayerEnd);
        Assert.Equal(2, g.playerData[3].multPoinsStar); Assert.True(g.playerData[4].isPlayerDie);
        // ResetStarPoint clears multiPlayerEnd1Game and slot 3's star points, while slot 4 keeps
        // 2.
        SaveData.ResetStarPoint();
        Assert.False(g.multiPlayerEnd1Game); Assert.Equal(0, g.playerData[3].multPoinsStar); Assert.Equal(2, g.playerData[4].multPoinsStar);

        using (FileStream f = File.Create(Application.persistentDataPath + "/GameDataFile.data"))
            new BinaryFormatter().Serialize(f, new System.Collections.ArrayList { 1 });
        // A file holding an ArrayList throws SerializationException, and the current profile
        // object stays in place.
        Assert.Throws<SerializationException>(() => SaveData.LoadLastProfile());
        Assert.Same(g, SaveData.staUseGameData);
    }
}
