/*
 * Controls the in-game pause menu. The Cancel button toggles pausing, which sets Time.timeScale to
 * 0 or 1, shows or hides GamePanel, mutes the cloud audio and on Android swaps the mobile
 * controls; isActive tracks which state is on. When the options panel is open, Cancel closes it
 * instead. Scene changes reset timeScale to 1 first, so the next scene does not start frozen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class UIMenuCTRL : MonoBehaviour
{

    bool isActive = false;
    public GameObject GamePanel;
    public GameObject btnResume;
    public GameObject OptionsPanel;
    public GameObject MobileUI;

    public void LoadScene(string sceneName)
    {
        // Reset before loading because PauseMenuOn sets timeScale to 0.
        Time.timeScale = 1;
        RestartLevelScene.sceneReloadIndex = sceneName;
        SceneManager.LoadScene("EmptyLoadScene");
    }

    public void PauseMenuOn()
    {
        Time.timeScale = 0;
        GamePanel.SetActive(true);
        GameObject.Find("Clouds").GetComponentInChildren<AudioSource>().mute = true;

        if (Application.platform == RuntimePlatform.Android)
        {
            MobileUI.SetActive(false);
        }
        isActive = true;
    }

    public void PauseMenuOff()
    {
        Time.timeScale = 1;
        GamePanel.SetActive(false);
        GameObject.Find("Clouds").GetComponentInChildren<AudioSource>().mute = false;

        // Points the EventSystem's first selection back at AddToEventSystem.lastSelectEvent and
        // cycles the component off and on.
        RemoveEventSystemSelect();
        if (Application.platform == RuntimePlatform.Android)
        {
            MobileUI.SetActive(true);
        }
        isActive = false;
    }

    public void ReplayLevel()
    {
        Time.timeScale = 1;
        SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().buildIndex);
        RestartLevelScene.sceneReloadIndex = SceneManager.GetActiveScene().buildIndex;
        SceneManager.LoadScene("EmptyLoadScene");
    }

    private void RemoveEventSystemSelect()
    {
        EventSystem currentEv = EventSystem.current;

        currentEv.firstSelectedGameObject = AddToEventSystem.lastSelectEvent;
        currentEv.enabled = false;
        currentEv.enabled = true;
    }

    void Update()
    {
        if (Input.GetButtonDown("Cancel"))
        {

            // Cancel first closes the options panel, restores button selection through
            // RestartEvent and destroys the dropdown list registered in ResDropList.instance,
            // without resuming the game.
            if (OptionsPanel.activeSelf)
            {
                OptionsPanel.SetActive(false);
                btnResume.GetComponent<AddToEventSystem>().RestartEvent();
                Destroy(ResDropList.instance);
            }
            else
            {

                if (isActive)
                {
                    PauseMenuOff();
                }
                else
                {
                    PauseMenuOn();
                }
            }


        }
    }
}
