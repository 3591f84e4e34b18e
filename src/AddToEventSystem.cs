/*
 * Makes this object the selected UI element of the current EventSystem on Start, on every OnEnable
 * and whenever RestartEvent is called, each time by the same steps. Unless the object is named
 * "PowrotDoGry", it is also kept in the static lastSelectEvent.
 */
using UnityEngine.EventSystems;
using UnityEngine;

public class AddToEventSystem : MonoBehaviour
{
    public static GameObject lastSelectEvent;

    void Start()
    {
        EventSystem current = EventSystem.current;
        // Clearing first means the select below changes the selection even when this object was
        // already selected.
        current.SetSelectedGameObject(null);
        current.firstSelectedGameObject = gameObject;
        current.UpdateModules();

        current.SetSelectedGameObject(current.firstSelectedGameObject);
        // Toggling enabled runs the EventSystem's OnDisable and then its OnEnable.
        current.enabled = false;
        current.enabled = true;

        if(gameObject.name!= "PowrotDoGry" )
            lastSelectEvent = gameObject;

    }


    void OnEnable()
    {
        EventSystem current = EventSystem.current;
        current.SetSelectedGameObject(null);
        current.firstSelectedGameObject = gameObject;
        current.UpdateModules();

        current.SetSelectedGameObject(current.firstSelectedGameObject);
        current.enabled = false;
        current.enabled = true;

        if (gameObject.name != "PowrotDoGry")
            lastSelectEvent = gameObject;
    }



    public void RestartEvent()
    {
        EventSystem current = EventSystem.current;
        current.SetSelectedGameObject(null);
        current.firstSelectedGameObject = gameObject;
        current.UpdateModules();

        current.SetSelectedGameObject(current.firstSelectedGameObject);
        current.enabled = false;
        current.enabled = true;

        if (gameObject.name != "PowrotDoGry")
            lastSelectEvent = gameObject;
    }

}
