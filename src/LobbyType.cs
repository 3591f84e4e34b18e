///
/// Type of lobby affects when the room list is sent to a client and if a room list can be queried without joining.
///
/// Public documentation: https://doc.photonengine.com/en-us/realtime/current/lobby-and-matchmaking/lobby-types
public enum LobbyType : byte
{
	/// <summary>Default UDP based LobbyType. Room list is sent on join and updates are automatic. That means: the client will receive additional updates for the room list automatically caused by server events, so the caller does not have to polling the list manually.</summary>
	Default = 0,
    
	/// <summary>Lobby that allows SqlLobby filtering. Room list is sent on request (not per join). Room-updates only happen when polling the lobby content.</summary>
	SqlLobby = 2,

	/// <summary>Lobby that will return a set number of rooms when joined. More rooms can be requested later. Room list is sent on request (on join). Room-updates only happen when polling the lobby content.</summary>
	AsyncRandomLobby = 3,
}
