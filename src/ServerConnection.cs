/// <summary>
/// The three kinds of server a client can be connected to.
/// </summary>
public enum ServerConnection
{
	MasterServer,
	GameServer,
	NameServer
}
