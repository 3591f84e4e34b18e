/// <summary>
/// The lifecycle states of a client connection, including application initialization.
/// </summary>
public enum ConnectionState
{
	Disconnected,
	Connecting,
	Connected,
	Disconnecting,
	InitializingApplication
}
