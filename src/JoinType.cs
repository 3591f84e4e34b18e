/// <summary>
/// Internal list of the four ways a room can be entered.
/// </summary>
internal enum JoinType
{
	CreateRoom, JoinRoom, JoinRandomRoom, JoinOrCreateRoom
}
