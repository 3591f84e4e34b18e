/// <summary>Panels used by PhotonLobbyStatistics UI script.</summary>
public enum PanelType
{
	/// <summary>Info panel with list of timestamps and events.</summary>
	Info,

	/// <summary>Start screen, to connect with MasterServer.</summary>
	Main,

	/// <summary>Screen to name a user. Does not affect auth values.</summary>
	Nick,

	/// <summary>Screen to join a random room with given filters.</summary>
	Match,

	/// <summary>Screen to create/join room and maybe choose a lobby to join automatically on connect.</summary>
	Multiplayer,

	/// <summary>Options to change rates, randomFps and useResourcesLoad.</summary>
	Options,

	/// <summary>Screen to configure and start the FakeConnection.</summary>
	Replay
}
