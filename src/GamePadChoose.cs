using UnityEngine;

/// <summary>
/// A player's gamepad choice; LoadNameInput switches it off while a name is typed.
/// Jump on one of its inputs switches the player slot that inputToPlayer maps the input to on or
/// off; that slot then plays on this input, and countPlayer follows the slots that are on.
/// </summary>
public class GamePadChoose : MonoBehaviour
{
    public int[] inputs;

    void Update()
    {
        foreach (int input in this.inputs)
        {
            if (Input.GetButtonDown("Jump" + input))
            {
                PlayerData player = SaveData.staUseGameData.playerData[SaveData.staUseGameData.inputToPlayer[input]];
                player.isPlayerOn = !player.isPlayerOn;
                player.inputChoose = input;
                SaveData.staUseGameData.countPlayer = 0;
                for (int i = 0; i < 4; i++)
                {
                    if (SaveData.staUseGameData.playerData[i].isPlayerOn)
                    {
                        SaveData.staUseGameData.countPlayer++;
                    }
                }
            }
        }
    }
}
