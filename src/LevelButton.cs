/*
 * Drives a level select button. It shows the stored star count out of 3 and disables the button
 * for locked levels. On click it plays the menu click sound and records the level index in
 * RestartLevelScene.sceneReloadIndex. It then either creates a network room or loads the
 * intermediate scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour {

    public int nrScenyLevelu;
    private int lvlOdblokowany;
    private int lvlScore;           //nowy system bedzie tylko na gwiazdy
    private Button btn;
    private Image imgBG;
    public Text scoreStarText;

    // Use this for initialization
    void Start () {
        lvlOdblokowany = PlayerPrefs.GetInt("Level" + nrScenyLevelu);
        lvlScore = PlayerPrefs.GetInt("LevelStars" + nrScenyLevelu);
        scoreStarText.text = lvlScore + "/3";
        btn = GetComponent<Button>();
        imgBG = GetComponent<Image>();

        // Build indices 49 and above stay interactable even when their unlock flag is 0.
        if (lvlOdblokowany == 0 && nrScenyLevelu < 49)
        {
            btn.interactable = false;
        }
    }

    public void LoadLevelButton()
    {
        AudioSource clickBtn = GameObject.Find("MainMenuControls").GetComponent<AudioSource>();
        clickBtn.Play();
        RestartLevelScene.sceneReloadIndex = nrScenyLevelu;

        if(SaveData.staUseGameData.networkMode)
        {
            if(SaveData.staUseGameData.gameStyleID == 0)
            {
                // In network mode with gameStyleID 0 the stored index is shifted by 8, so level 20
                // records 28.
                RestartLevelScene.sceneReloadIndex = nrScenyLevelu+8;
            }
            
            PhotonNetworkManager.instance.CreateRoom();
            // Hides the whole menu hierarchy this button belongs to while the room is being
            // created.
            transform.root.gameObject.SetActive(false);
        }
        else
        {
            SceneManager.LoadScene("EmptyLoadScene");
        }
    }

   
}
