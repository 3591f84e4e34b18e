/*
 * Holds the live profile in static staUseGameData and moves it to and from GameDataFile.data under
 * Application.persistentDataPath with BinaryFormatter. Awake loads the file when it exists,
 * SaveUseProfile overwrites it, and the two Reset methods only change the profile in memory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class SaveData : MonoBehaviour
{
    private void Awake()
    {
        // -1 is SleepTimeout.NeverSleep, so the screen does not dim.
        Screen.sleepTimeout = -1;
        UnityEngine.Object.DontDestroyOnLoad(this);
        // Without a file the default six-player profile from the static initializer stays in use.
        if (File.Exists(Application.persistentDataPath + "/GameDataFile.data"))
        {
            SaveData.LoadLastProfile();
        }
    }

    public static void SaveUseProfile()
    {
        FileStream fileStream = File.Create(Application.persistentDataPath + "/GameDataFile.data");
        MonoBehaviour.print(Application.persistentDataPath + "/GameDataFile.data");
        new BinaryFormatter().Serialize(fileStream, SaveData.staUseGameData);
        fileStream.Close();
    }

    public static void LoadLastProfile()
    {
        FileStream fileStream = File.Open(Application.persistentDataPath + "/GameDataFile.data", FileMode.Open);
        MonoBehaviour.print(Application.persistentDataPath + "/GameDataFile.data.data");
        BinaryFormatter binaryFormatter = new BinaryFormatter();
        binaryFormatter.Binder = new SaveData.GameDataBinder();
        try
        {
            // If Deserialize or the cast throws, the old profile stays and finally still closes
            // the file.
            SaveData.staUseGameData = (GameDataClass)binaryFormatter.Deserialize(fileStream);
        }
        finally
        {
            fileStream.Close();
        }
    }

    /// <summary>
    /// Touches only indices 0 to 3, so playerData needs four entries; unlike ResetPlayerData it
    /// also clears star points.
    /// </summary>
    public static void ResetStarPoint()
    {
        for (int i = 0; i < 4; i++)
        {
            SaveData.staUseGameData.playerData[i].multPoinsStar = 0;
            SaveData.staUseGameData.playerData[i].isPlayerEnd = false;
            SaveData.staUseGameData.playerData[i].isPlayerDie = false;
        }
        SaveData.staUseGameData.multiPlayerEnd1Game = false;
    }

    public static void ResetPlayerData()
    {
        for (int i = 0; i < 4; i++)
        {
            SaveData.staUseGameData.playerData[i].isPlayerDie = false;
            SaveData.staUseGameData.playerData[i].isPlayerEnd = false;
        }
        SaveData.staUseGameData.multiPlayerEndLevel = false;
    }

    public static GameDataClass staUseGameData = new GameDataClass(6);

    public static bool isFirstProfile = false;

    // Only the profile's own types may be read back from the save file.
    private sealed class GameDataBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            // An unresolvable name gives null and falls through to the exception, as does any type
            // not in allowedTypes.
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (type != null && Array.IndexOf(GameDataBinder.allowedTypes, type) >= 0)
            {
                return type;
            }
            throw new SerializationException("Unexpected type in save file: " + typeName);
        }

        /// <summary>
        /// A new profile field whose class or List type is not listed here makes loading a file
        /// containing it throw.
        /// </summary>
        private static readonly Type[] allowedTypes = new Type[]
        {
            typeof(GameDataClass),
            typeof(PlayerData),
            typeof(PlayerData[]),
            typeof(Achievements),
            typeof(OptionsStr),
            typeof(List<int>),
            typeof(int[]),
            typeof(bool[])
        };
    }
}
