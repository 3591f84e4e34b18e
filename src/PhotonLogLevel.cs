/// <summary>
/// Available logging levels for PUN's internal logging. Less means fewer log calls.
/// </summary>
public enum PhotonLogLevel
{
	/// <summary>Only errors are logged. Least logging.</summary>
	ErrorsOnly,

	/// <summary>Some info is logged but it's not a lot.</summary>
	Informational,

	/// <summary>All params coming in/out and most updates are logged. This can be useful for debugging.</summary>
	Full
}
