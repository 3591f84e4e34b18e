/// <summary>
/// Defines how a room gets joined.
/// </summary>
public enum JoinMode : byte
{
	/// <summary>
	/// Default is 0 and the others follow as bytes 1–3, so keep this order.
	/// </summary>
	Default,

	/// <summary>When the room is created use the room name (roomName) to join or create.</summary>
	CreateIfNotExists,

	/// <summary>When joining a named room, the user will be back in the room if the room exists and a user with the same <i>userId</i>,
	/// was already in the room.</summary>
	JoinOrRejoin,

	/// <summary>Enables that a player can rejoin a room which does not currently have this player active.</summary>
	RejoinOnly
}
