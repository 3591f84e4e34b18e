/// <summary>
/// Defines options for how PhotonViews get serialized on all clients. Relevant for PhotonView.ObservedComponents.
/// </summary>
public enum ViewSynchronization
{
	/// <summary>Only use up to initial data serialization for the given PhotonView.</summary>
	Off,

	/// <summary>Send transform/serialization updates ~10 times per second but not on a fixed locked timer.</summary>
	/// <remarks>The message is not simple compression but rather omits sending values that haven't changed.</remarks>
	ReliableDeltaCompressed,

	/// <summary>Send updates ~10 times per second but not on a fixed locked timer.</summary>
	Unreliable,

	/// <summary>Send updates to the observed components only when they don't match. Otherwise send nothing.</summary>
	UnreliableOnChange
}
