/// <summary>Specifies the mode of encryption being used for communication with the Photon server.</summary>
public enum EncryptionMode
{
	/// <summary>
	/// (Default) Payload of datagrams are encrypted. Init vector and authentication is not encrypted.
	/// </summary>
	PayloadEncryption = 0,

	/// <summary>
	/// Encrypt whole datagrams (except for a few bytes). Less efficient but offers more protection.
	/// </summary>
	DatagramEncryption = 10
}

/// <summary>
/// Byte codes for the encryption parameter entries. Each code must stay distinct: Mode 0, Secret1
/// 1, Secret2 2.
/// </summary>
public static class EncryptionDataParameters
{
	public const byte Mode = 0;
	public const byte Secret1 = 1;
	public const byte Secret2 = 2;
}
