/*
 * Links a chat InputField to ChatMessageManager. Selecting the field starts chat editing and
 * deselecting ends it. Pressing Y focuses the field at any time.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InputFieldEvent : MonoBehaviour, ISelectHandler, IDeselectHandler
{
    public ChatMessageManager chatScript;
    InputField ifield;

    void Start()
    {
        ifield = GetComponent<InputField>();
        ifield.onEndEdit.AddListener(delegate
        {
            // onEndEdit also fires when focus is simply lost, so only an end made while Return is
            // held clears the selection and sends.
            if (Input.GetKey(KeyCode.Return))
            {
                EventSystem.current.SetSelectedGameObject(null);
                chatScript.SendMessage();
            }
        });
    }

    public void OnSelect(BaseEventData eventData)
    {
        chatScript.EndEditChat(false);
    }

    public void OnDeselect(BaseEventData eventData)
    {
        chatScript.EndEditChat(true);
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Y))
        {
            ifield.ActivateInputField();
            ifield.Select();
        }
    }
}
