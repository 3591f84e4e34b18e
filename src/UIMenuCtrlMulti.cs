/*
 * Pause menu and scene loading for local multiplayer. Each load path sets timeScale to 1, stores
 * the target in RestartLevelScene.sceneReloadIndex and loads EmptyLoadScene instead of the target
 * directly. The Cancel button closes the options panel first, otherwise it toggles pause using
 * isActive.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class UIMenuCtrlMulti : MonoBehaviour {
		private bool isActive;
		public GameObject GamePanel;
		public GameObject btnResume;
		public GameObject OptionsPanel;

		public void LoadScene(string sceneName){
			// timeScale must return to 1 before leaving, since pausing sets it to 0.
			Time.timeScale = 1;
			SaveData.ResetStarPoint();
			RestartLevelScene.sceneReloadIndex = sceneName;
			SceneManager.LoadScene("EmptyLoadScene");

		}


		public void PauseMenuOn(){
			Time.timeScale = 0;
			GamePanel.SetActive(true);
			GameObject.Find("Clouds").GetComponentInChildren<AudioSource>().mute = true;
			isActive = true;
		}

		public void PauseMenuOff(){
			Time.timeScale = 1;
			GamePanel.SetActive(false);
			GameObject.Find("Clouds").GetComponentInChildren<AudioSource>().mute = false;
			RemoveEventSystemSelect();
			isActive = false;
		}

		public void ReplayLevelResetMulti(){
			Time.timeScale = 1;
			SaveData.ResetStarPoint(); //zeruje gwiazdki i wynik.
			RestartLevelScene.sceneReloadIndex = SceneManager.GetActiveScene().buildIndex;
			SceneManager.LoadScene("EmptyLoadScene");
		}

		/// <summary>
		/// Star points are reset only when multiPlayerEnd1Game is set; player data is reset every
		/// time.
		/// </summary>
		public void ReplayLevelMulti(){
			Time.timeScale = 1;
			if (SaveData.staUseGameData.multiPlayerEnd1Game){
				SaveData.ResetStarPoint();
			}
			SaveData.ResetPlayerData();
			RestartLevelScene.sceneReloadIndex = SceneManager.GetActiveScene().buildIndex;
			SceneManager.LoadScene("EmptyLoadScene");
		}

        /// <summary>
        /// Sets the remembered selection as the first selected object and turns the EventSystem off
        /// and on so the menu selection is applied again.
        /// </summary>
        void RemoveEventSystemSelect(){
            EventSystem currentEv = EventSystem.current;

            currentEv.firstSelectedGameObject = AddToEventSystem.lastSelectEvent;
            currentEv.enabled = false;
            currentEv.enabled = true;
        }

        void Update(){

            if (Input.GetButtonDown("Cancel")){

                if (OptionsPanel.activeSelf){
                    OptionsPanel.SetActive(false);

                    btnResume.GetComponent<AddToEventSystem>().RestartEvent();
                    // Destroys the object held in ResDropList.instance after the options panel
                    // closes.
                    Destroy(ResDropList.instance);
                }
                else if (isActive){
                    PauseMenuOff();
                }
                else{
                    PauseMenuOn();
                }
            }
        }

}
