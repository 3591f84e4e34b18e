/// <summary>
/// Three authentication modes a client can choose from.
/// </summary>
public enum AuthModeOption
{
	Auth,
	AuthOnce,
	AuthOnceWss
}
