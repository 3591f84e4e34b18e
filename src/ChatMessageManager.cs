/*
 * Runs a Photon room chat. Typed text is held in message through SaveMessage, and SendMessage
 * broadcasts it with the sender's name in red for the master and green otherwise. Each client's
 * SendMessNet then adds the line as a child row. EndEditChat switches the chat backgrounds and
 * game input in opposite directions.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChatMessageManager : Photon.MonoBehaviour {

    public GameObject messageLinePref;
    public string message;
    public Scrollbar scroll;
    public InputField inputFieldMes;
    bool inpSelect;
    public bool menuChat;
    public Image imgChatPanelBack;
    public Image imgScrollBarBack;

    public void OnInSelect(bool sele)
    {
        inpSelect = sele;
    }

    /// <summary>
    /// Empty text is not broadcast, but the field is still cleared. In the pause menu the field is
    /// refocused for the next line; otherwise editing ends and game input comes back.
    /// </summary>
    public void SendMessage()
    {
        if (message != string.Empty)
        {
            string line;
            if (PhotonNetwork.isMasterClient)
            {
                line = "<color=red>" + PhotonNetwork.playerName + ":_</color>" + message;
            }
            else
            {
                line = "<color=green>" + PhotonNetwork.playerName + ":_</color>" + message ;
            }
            photonView.RPC("SendMessNet", PhotonTargets.All, line);
            message = string.Empty;
        }

        inputFieldMes.text = string.Empty;

        if (menuChat)
        {
            inputFieldMes.ActivateInputField();
            inputFieldMes.Select();
        }
        else
        {
            EndEditChat(true);
        }
    }

    public void SaveMessage(string mess)
    {
        message = mess;
    }

    public void EndEditChat(bool endEditState)
    {
        if (imgChatPanelBack != null)
        {
            // While editing (endEditState false) the backgrounds show and game input is off.
            // Without an assigned panel, nothing changes.
            imgChatPanelBack.enabled = !endEditState;
            imgScrollBarBack.enabled = !endEditState;
            InputManagerNet.instance.enabled = endEditState;
        }
    }

    private void AddLine()
    {
        GameObject newLineMes = Instantiate(messageLinePref, this.gameObject.transform);
        newLineMes.transform.GetChild(1).GetComponent<Text>().text = message;
        // Forces a layout pass so the text generator reports the wrapped line count. Each line
        // adds 40 units of height, so 3 lines give a 100 x 120 row.
        Canvas.ForceUpdateCanvases();
        int lineCountTemp = newLineMes.transform.GetChild(1).GetComponent<Text>().cachedTextGenerator.lineCount;
        newLineMes.GetComponent<RectTransform>().sizeDelta = new Vector2(100, 40 * lineCountTemp);
        scroll.value = 0;
        message = string.Empty;

        Invoke("ScrollDown", 0.5f);
    }

    [PunRPC]
    private void SendMessNet(string mess)
    {
        // The line goes through message; the text this player has not sent yet is kept.
        string pending = message;
        message = mess;
        AddLine();
        message = pending;
    }

    public void ScrollDown()
    {
        scroll.value = 0;
    }

    public void ClearMessageList()
    {
        for (int i = 0; i < transform.childCount; ++i)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
    }
}
