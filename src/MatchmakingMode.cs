/// <summary>
/// Enum used in the PhotonRoom class to allow different Modes for matchmaking when using PhotonRoom.JoinRandomRoom.
/// </summary>

public enum MatchmakingMode : byte
{
    /// <summary>
    /// Explicit byte values pin the numbers regardless of order.
    /// </summary>
    FillRoom = 0,
    SerialMatching = 1,
    RandomMatching = 2
}
