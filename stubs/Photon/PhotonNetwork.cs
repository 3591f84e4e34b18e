// Stand-in for Photon PUN classic's client (PhotonNetwork) and the Photon server, both in this
// process. The server keeps its rooms across scene loads; since every other player is another
// machine, the host puts other players and their rooms in and takes them out (PhotonServer), and
// they send nothing. Callbacks go, as in PUN, as messages to every active MonoBehaviour, at the
// start of the next frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }

[AttributeUsage(AttributeTargets.Method)]
public sealed class PunRPC : Attribute { }

public class PhotonStream
{
    readonly Queue<object> data = new Queue<object>();
    /// <summary>
    /// Nothing sets IsWriting, so it is always false in this stub, unlike PUN, where it is true on
    /// the sending side.
    /// </summary>
    public bool IsWriting { get; private set; }
    public void SendNext(object obj) { data.Enqueue(obj); }
    public object ReceiveNext() { return data.Dequeue(); }
}

/// <summary>
/// Empty in this stub; PUN's PhotonMessageInfo carries the sender and a timestamp.
/// </summary>
public struct PhotonMessageInfo { }

public class TypedLobby { }

public class RoomOptions
{
    public string[] CustomRoomPropertiesForLobby = new string[0];
    public Hashtable CustomRoomProperties;
    public byte MaxPlayers;
    public int PlayerTtl;
    public int EmptyRoomTtl;
}

public class RoomInfo
{
    protected Hashtable customProperties = new Hashtable();
    public string Name { get; internal set; }
    public byte MaxPlayers { get; internal set; }
    public int PlayerCount { get; internal set; }
    public Hashtable CustomProperties { get { return customProperties; } }
    public bool IsVisible { get; set; } = true;
    internal RoomInfo() { }
}

public class Room : RoomInfo
{
    internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
    internal string[] lobbyKeys;
    internal int masterId;
    int nextActor = 1;
    public new int PlayerCount { get { return players.Count; } }
    public int playerCount { get { return players.Count; } }

    internal Room(string name, RoomOptions options)
    {
        Name = name;
        options = options ?? new RoomOptions();
        MaxPlayers = options.MaxPlayers;
        lobbyKeys = options.CustomRoomPropertiesForLobby ?? new string[0];
        if (options.CustomRoomProperties != null) foreach (var p in options.CustomRoomProperties) customProperties[p.Key] = p.Value;
    }

    internal PhotonPlayer Add(PhotonPlayer p)
    {
        p.ID = nextActor++;
        players.Add(p);
        if (players.Count == 1) masterId = p.ID;
        return p;
    }

    // What the lobby shows of this room: its name, counts and the lobby-visible properties.
    internal RoomInfo Listing()
    {
        var info = new RoomInfo { Name = Name, MaxPlayers = MaxPlayers, PlayerCount = players.Count };
        foreach (string key in lobbyKeys) if (customProperties.ContainsKey(key)) info.CustomProperties[key] = customProperties[key];
        return info;
    }
}

public class PhotonPlayer
{
    readonly Hashtable properties = new Hashtable();
    internal Room room;
    public int ID { get; internal set; } = -1;
    public string NickName { get; set; } = "";
    public bool IsLocal { get; internal set; }
    public Hashtable customProperties { get { return properties; } }
    public Hashtable CustomProperties { get { return properties; } }
    public bool IsMasterClient { get { return room != null && room.masterId == ID; } }
    public bool isMasterClient { get { return IsMasterClient; } }

    /// <summary>
    /// expectedValues and webForward are ignored in this stub, so values are always set at once. In
    /// PUN, expected values make the server compare them before it sets anything.
    /// </summary>
    public void SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedValues = null, bool webForward = false)
    {
        foreach (var p in propertiesToSet)
        {
            if (p.Value == null) properties.Remove(p.Key);
            else properties[p.Key] = p.Value;
        }
    }
}

public static class ScoreExtensions
{
    public static void SetScore(this PhotonPlayer player, int newScore) { player.SetCustomProperties(new Hashtable { { "score", newScore } }); }
    public static void AddScore(this PhotonPlayer player, int scoreToAdd) { player.SetScore(player.GetScore() + scoreToAdd); }
    public static int GetScore(this PhotonPlayer player) { object s = player.CustomProperties["score"]; return s is int i ? i : 0; }
}

public class NetworkingPeer
{
    public bool OpSetPropertiesOfRoom(Hashtable gameProperties, Hashtable expectedProperties = null, bool webForward = false)
    {
        Room room = PhotonNetwork.room;
        if (room == null) return false;
        foreach (var p in gameProperties) room.CustomProperties[p.Key] = p.Value;
        PhotonServer.RoomsChanged();
        return true;
    }
}

public static class PhotonNetwork
{
    static readonly List<Action> events = new List<Action>();
    static Room lastRoom;
    static bool inLobby;

    public static bool autoJoinLobby = true;
    public static bool automaticallySyncScene;
    public static int SendRate = 20;
    public static int SerializationRate = 10;
    public static readonly NetworkingPeer networkingPeer = new NetworkingPeer();
    public static PhotonPlayer player { get; private set; } = new PhotonPlayer { IsLocal = true };
    public static Room room { get; private set; }
    public static bool connected { get; private set; }
    public static ConnectionState connectionStateDetailed { get; private set; }
    public static bool inRoom { get { return room != null; } }
    public static bool isMasterClient { get { return room != null && player.IsMasterClient; } }
    public static string playerName { get { return player.NickName; } set { player.NickName = value; } }
    public static PhotonPlayer[] playerList { get { return room == null ? new PhotonPlayer[0] : room.players.OrderBy(p => p.ID).ToArray(); } }
    public static int countOfRooms { get { return PhotonServer.rooms.Count; } }

    static PhotonNetwork()
    {
        Engine.frameStart += Dispatch;
        Engine.reset += Reset;
    }

    static void Reset()
    {
        events.Clear();
        PhotonServer.Reset();
        player = new PhotonPlayer { IsLocal = true };
        room = lastRoom = null;
        connected = inLobby = false;
        connectionStateDetailed = ConnectionState.Disconnected;
        autoJoinLobby = true;
        automaticallySyncScene = false;
    }

    static void Dispatch()
    {
        Action[] now = events.ToArray();
        events.Clear();
        foreach (Action a in now) a();
    }

    // Sends a PUN callback to every MonoBehaviour of the active objects, at the next frame.
    internal static void Callback(string name, params object[] args)
    {
        events.Add(() =>
        {
            foreach (MonoBehaviour mb in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
                Engine.Send(mb, name, args.Length == 0 ? null : args);
        });
    }

    public static bool ConnectUsingSettings(string gameVersion)
    {
        connectionStateDetailed = ConnectionState.Connecting;
        events.Add(() =>
        {
            if (!PhotonServer.reachable) { connectionStateDetailed = ConnectionState.Disconnected; return; }
            connected = true;
            connectionStateDetailed = ConnectionState.Connected;
            // A new connection gives up the room kept for a rejoin.
            if (lastRoom != null) { PhotonServer.Remove(lastRoom, player); lastRoom = null; }
            if (autoJoinLobby) JoinLobby();
        });
        return true;
    }

    static void JoinLobby()
    {
        inLobby = true;
        Callback("OnJoinedLobby");
        Callback("OnReceivedRoomListUpdate");
    }

    internal static void RoomListChanged() { if (inLobby && connected) Callback("OnReceivedRoomListUpdate"); }

    public static RoomInfo[] GetRoomList() { return PhotonServer.rooms.Where(r => r.IsVisible).Select(r => r.Listing()).ToArray(); }

    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        // A taken name or a missing connection returns false with no callback here, whereas PUN
        // reports a failed create through OnPhotonCreateRoomFailed.
        if (!connected || room != null || PhotonServer.rooms.Any(r => r.Name == roomName)) return false;
        Room r = new Room(roomName, roomOptions);
        PhotonServer.rooms.Add(r);
        Enter(r);
        return true;
    }

    public static bool JoinRoom(string roomName)
    {
        Room r = PhotonServer.rooms.FirstOrDefault(x => x.Name == roomName);
        // A full or missing room returns false at once with no callback here, whereas PUN reports
        // a failed join through OnPhotonJoinRoomFailed.
        if (!connected || room != null || r == null || r.MaxPlayers > 0 && r.PlayerCount >= r.MaxPlayers) return false;
        Enter(r);
        return true;
    }

    public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        return PhotonServer.rooms.Any(r => r.Name == roomName) ? JoinRoom(roomName) : CreateRoom(roomName, roomOptions, typedLobby);
    }

    static void Enter(Room r)
    {
        inLobby = false;
        room = r;
        player.room = r;
        r.Add(player);
        PhotonServer.RoomsChanged();
        Callback("OnJoinedRoom");
    }

    /// <summary>
    /// becomeInactive is ignored: the player always leaves the room here, whereas PUN keeps an
    /// inactive player for a rejoin when the room has a player TTL.
    /// </summary>
    public static bool LeaveRoom(bool becomeInactive = true)
    {
        if (room == null) return false;
        Exit();
        Callback("OnLeftRoom");
        if (autoJoinLobby) events.Add(() => { if (connected) JoinLobby(); });
        return true;
    }

    // The server takes this player out while it still has its actor number, so a leaving master is
    // replaced.
    static void Exit()
    {
        Room left = room;
        room = null;
        PhotonServer.Remove(left, player);
        player.ID = -1;
    }

    public static void Disconnect()
    {
        if (room != null) Exit();
        Offline();
    }

    static void Offline()
    {
        connected = inLobby = false;
        connectionStateDetailed = ConnectionState.Disconnected;
        Callback("OnDisconnectedFromPhoton");
    }

    // The connection drops: the room keeps this player (inactive, with its actor number) for a rejoin.
    internal static void Drop()
    {
        lastRoom = room;
        room = null;
        Offline();
    }

    // As in PUN, a started rejoin connects later (at the next frame); a call while one is under way
    // returns false.
    public static bool ReconnectAndRejoin()
    {
        if (!PhotonServer.reachable || lastRoom == null || !PhotonServer.rooms.Contains(lastRoom)
            || connectionStateDetailed != ConnectionState.Disconnected) return false;
        connectionStateDetailed = ConnectionState.Connecting;
        events.Add(() =>
        {
            connected = true;
            connectionStateDetailed = ConnectionState.Connected;
            room = lastRoom;
            lastRoom = null;
            Callback("OnJoinedRoom");
        });
        return true;
    }

    public static bool CloseConnection(PhotonPlayer kickPlayer)
    {
        if (!isMasterClient || kickPlayer == null || kickPlayer.IsLocal) return false;
        PhotonServer.RemovePlayer(kickPlayer);
        return true;
    }

    /// <summary>
    /// Only this client loads the scene here. In PUN with automaticallySyncScene, the master's load
    /// also moves the other clients.
    /// </summary>
    public static void LoadLevel(int levelNumber) { UnityEngine.SceneManagement.SceneManager.LoadScene(levelNumber); }
    public static void LoadLevel(string levelName) { UnityEngine.SceneManagement.SceneManager.LoadScene(levelName); }

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
    {
        return Spawn(prefabName, position, rotation, player.ID);
    }

    /// <summary>
    /// data is ignored in this stub, whereas PUN hands it to the new object as its instantiation
    /// data.
    /// </summary>
    public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data)
    {
        return isMasterClient ? Spawn(prefabName, position, rotation, 0) : null;
    }

    static int lastViewId;
    static GameObject Spawn(string prefabName, Vector3 position, Quaternion rotation, int owner)
    {
        GameObject prefab = Resources.Load(prefabName) as GameObject;
        if (prefab == null) { Debug.LogError("PhotonNetwork.Instantiate: no prefab in Resources: " + prefabName); return null; }
        // As in PUN, the clone's views have their ids and owner before its scripts wake (Awake, OnEnable).
        PhotonView[] views = prefab.GetComponentsInChildren<PhotonView>(true);
        var kept = views.Select(v => (v.viewID, v.ownerId)).ToArray();
        foreach (PhotonView view in views)
        {
            view.viewID = Math.Max(owner, 1) * 1000 + ++lastViewId % 1000;
            view.ownerId = owner;
        }
        GameObject go = UnityEngine.Object.Instantiate(prefab, position, rotation);
        for (int i = 0; i < views.Length; i++) { views[i].viewID = kept[i].viewID; views[i].ownerId = kept[i].ownerId; }
        return go;
    }
}

/// <summary>
/// Host side of the Photon server: rooms that other players made, other players joining and
/// leaving, and a dropped connection.
/// </summary>
public static class PhotonServer
{
    internal static readonly List<Room> rooms = new List<Room>();
    /// <summary>False while the server cannot be reached (no connect, no rejoin).</summary>
    public static bool reachable = true;

    internal static void Reset() { rooms.Clear(); reachable = true; }

    internal static void RoomsChanged() { PhotonNetwork.RoomListChanged(); }

    /// <summary>Another player opens a room that this client sees in the lobby.</summary>
    public static Room OpenRoom(string name, RoomOptions options, string hostName)
    {
        Room r = new Room(name, options);
        rooms.Add(r);
        r.Add(new PhotonPlayer { NickName = hostName, room = r });
        RoomsChanged();
        return r;
    }

    /// <summary>Another player joins the room, with properties and a score.</summary>
    public static PhotonPlayer AddPlayer(Room room, string nickName, Hashtable properties = null, int score = 0)
    {
        var p = new PhotonPlayer { NickName = nickName, room = room };
        if (properties != null) p.SetCustomProperties(properties);
        p.SetScore(score);
        room.Add(p);
        RoomsChanged();
        if (PhotonNetwork.room == room) PhotonNetwork.Callback("OnPhotonPlayerConnected", p);
        return p;
    }

    /// <summary>Another player leaves its room.</summary>
    public static void RemovePlayer(PhotonPlayer p)
    {
        if (p.room != null) Remove(p.room, p);
    }

    internal static void Remove(Room room, PhotonPlayer p)
    {
        room.players.Remove(p);
        p.room = null;
        bool masterLeft = room.masterId == p.ID;
        if (room.players.Count == 0) rooms.Remove(room);
        else if (masterLeft) room.masterId = room.players.Min(x => x.ID);
        RoomsChanged();
        if (PhotonNetwork.room == room && !p.IsLocal)
        {
            PhotonNetwork.Callback("OnPhotonPlayerDisconnected", p);
            if (masterLeft) PhotonNetwork.Callback("OnMasterClientSwitched", room.players.First(x => x.ID == room.masterId));
        }
    }

    /// <summary>This client's connection drops.</summary>
    public static void DropConnection() { reachable = false; PhotonNetwork.Drop(); }
}
