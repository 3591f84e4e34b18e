/// <summary>
/// Enum of "target groups" for RPCs. Who gets the RPC?
/// </summary>
public enum ReceiverGroup : byte
{
	/// <summary>
	/// Members of a Room receive the RPCs (but the sender does not receive it's broadcast).
	/// </summary>
	Others = 0,

	/// <summary>
	/// The sender and everyone else in the Room gets the RPC. Sender is first to execute it.
	/// </summary>
	All = 1,

	/// <summary>
	/// Only the master client gets the RPC but no one else.
	/// </summary>
	MasterClient = 2
}
