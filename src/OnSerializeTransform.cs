/// <summary>This enum is used in PhotonNetwork.PhotonView class to define what gets serialized.</summary>
/// Public API: https://doc.photonengine.com/en-us/pun/current/demos-and-tutorials/onserializetransform-onserializerigidbody-explained
public enum OnSerializeTransform
{
    /// <summary>Synchronizes the position Vector3.</summary>
    OnlyPosition,
    /// <summary>Synchronizes rotation Quaternion.</summary>
    OnlyRotation = 1,
    /// <summary>Only serialize the scale.</summary>
    OnlyScale = 2,
    /// <summary>Synchronizes position and rotation.</summary>
    PositionAndRotation = 3,
    /// <summary>
    /// Values are sequential, not bit flags, so All = 4 cannot be built by OR-ing the others.
    /// </summary>
    All = 4
}
