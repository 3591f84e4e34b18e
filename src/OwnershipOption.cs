/// <summary> Option to define how ownership transfer is handled per PhotonView.</summary>
/// <remarks>This setting affects how RequestOwnership and TransferOwnership work at runtime.</remarks>
/// Public API: https://doc.photonengine.com/en-us/pun/current/gameplay/resources
public enum OwnershipOption
{
    /// <summary>Ownership can't be transfered to another player.</summary>
    Fixed,

    /// <summary>Ownership can be taken away from another player.</summary>
    Takeover,

    /// <summary>Ownership can be requested with PhotonView.RequestOwnership but must be approved by the current owner.</summary>
    Request,
}
