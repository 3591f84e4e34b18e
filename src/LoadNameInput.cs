/*
 * Edits a player's stored name through an InputField: Start fills the field and enables both
 * GamePadChoose scripts, ChangeName disables them and buffers the typed text, and SaveName writes
 * it to the shared profile and enables them again.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadNameInput : MonoBehaviour
{
    private void Start()
    {
        this.LoadName();
        this.scriptWASD.enabled = true;
        this.scriptArrow.enabled = true;
        this.playerNameTxt = SaveData.staUseGameData.playerData[this.playerNr].playerName;
    }

    public void ChangeName(string name)
    {
        this.scriptWASD.enabled = false;
        this.scriptArrow.enabled = false;
        this.playerNameTxt = name;
    }

    private void LoadName()
    {
        base.GetComponent<InputField>().text = SaveData.staUseGameData.playerData[this.playerNr].playerName;
    }

    /// <summary>
    /// Without a prior ChangeName this writes back the name cached in Start.
    /// </summary>
    public void SaveName()
    {
        SaveData.staUseGameData.playerData[this.playerNr].playerName = this.playerNameTxt;
        this.scriptWASD.enabled = true;
        this.scriptArrow.enabled = true;
    }

    public int playerNr;

    public string playerNameTxt;

    public GamePadChoose scriptWASD;

    public GamePadChoose scriptArrow;
}
