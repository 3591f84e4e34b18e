using UnityEngine;

/// <summary>
/// A player's gamepad choice; LoadNameInput switches it off while a name is typed.
/// </summary>
public class GamePadChoose : MonoBehaviour
{
}
