/// <summary>
/// Defines which rigidbody properties are synchronized.
/// </summary>
public enum OnSerializeRigidBody
{
	/// <summary>
	/// Implicit values: OnlyVelocity 0, OnlyAngularVelocity 1, All 2.
	/// </summary>
	OnlyVelocity,
	OnlyAngularVelocity,
	All
}
