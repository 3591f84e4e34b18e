/*
 * Drives a level's pause menu and scene changes. Cancel closes the options panel if it is open,
 * and otherwise toggles the pause menu. Opening mutes the cloud audio, hides mobile controls,
 * disables game input and puts chat in menu mode, and closing reverses each step. Only outside
 * network mode does pausing stop time.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIMenuCtrlNet : MonoBehaviour
{
    public bool networkMode;
    bool isActive;
    public GameObject GamePanel;
    public GameObject btnResume;
    public GameObject OptionsPanel;
    public GameObject MobileUI;
    public ChatMessageManager chatScript;

    public static int networkSceneReloadIndex;

    void Start()
    {
        if (Application.isMobilePlatform)
        {
            MobileUI.SetActive(true);
        }
    }

    public void LoadScene(string sceneName)
    {
        // timeScale is set back to 1 first, since it carries over into the next scene and a paused
        // game would otherwise load frozen.
        Time.timeScale = 1;
        SaveData.ResetStarPoint();
        SceneManager.LoadScene(sceneName);
    }

    public void PauseMenuOn()
    {
        if (!networkMode)
        {
            Time.timeScale = 0;
        }
        GamePanel.SetActive(true);
        GameObject.Find("Clouds").GetComponentInChildren<AudioSource>().mute = true;
        MobileUI.SetActive(false);
        InputManagerNet.instance.enabled = false;
        isActive = true;
        chatScript.menuChat = true;
    }

    public void PauseMenuOff()
    {
        Time.timeScale = 1;
        GamePanel.SetActive(false);
        GameObject.Find("Clouds").GetComponentInChildren<AudioSource>().mute = false;
        RemoveEventSystemSelect();
        if (Application.isMobilePlatform)
        {
            MobileUI.SetActive(true);
        }
        InputManagerNet.instance.enabled = true;
        isActive = false;
        chatScript.menuChat = false;
    }

    void RemoveEventSystemSelect()
    {
        EventSystem currentEv = EventSystem.current;
        currentEv.firstSelectedGameObject = AddToEventSystem.lastSelectEvent;
        currentEv.enabled = false;
        currentEv.enabled = true;
    }

    public void LoadScenePun(string sceneName)
    {
        Time.timeScale = 1;
        SaveData.ResetStarPoint();
        // Network loads go through EmptyLoadScene with the target kept in
        // RestartLevelScene.sceneReloadIndex. This one stores a scene name; the replay below
        // stores the active scene's build index.
        RestartLevelScene.sceneReloadIndex = sceneName;
        PhotonNetwork.LoadLevel("EmptyLoadScene");
    }

    public void ReplayLevelResetNetwork()
    {
        Time.timeScale = 1;
        // Unlike LoadScene and LoadScenePun, a replay does not reset the star points.
        RestartLevelScene.sceneReloadIndex = SceneManager.GetActiveScene().buildIndex;
        PhotonNetwork.LoadLevel("EmptyLoadScene");
    }

    void Update()
    {
        if (Input.GetButtonDown("Cancel"))
        {
            // With options open, Cancel closes them, restores the resume button's selection and
            // destroys the ResDropList instance, without touching the pause state.
            if (OptionsPanel.activeSelf)
            {
                OptionsPanel.SetActive(false);
                btnResume.GetComponent<AddToEventSystem>().RestartEvent();
                Destroy(ResDropList.instance);
            }
            else if (isActive)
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
