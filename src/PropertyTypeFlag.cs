using System;

///
///
/// Flags for selection of properties to get via op GetProperties.
/// 
/// The flags are designed to be combined, so you can get a mix of props for room and/or users with one call.
/// To do so, combine the flags with OR, so that each bit in the final byte defines wether the game or actor props are sought.
/// Example: To get game and actor properties in one call, use PropertyTypeFlag.Game | PropertyTypeFlag.Actor.
/// 
/// Public documentation: https://doc.photonengine.com/en-us/realtime/current/reference/webhooks#getproperties
[Flags]
public enum PropertyTypeFlag : byte
{
	/// <summary>No property-type flag is set.</summary>
	None = 0x0,
    
	/// <summary>Defines if game properties should be sought.</summary>
	Game = 0x1,
    
	/// <summary>Defines if actor/player properties should be sought.</summary>
	Actor = 0x2,
    
	/// <summary>Property-type flags to get both game and actor properties at once.</summary>
	GameAndActor = Game|Actor
}
