/*
 * Runs the pre-start screen of a multiplayer round. Start lays out cameras and panels for the
 * players marked on in SaveData. The first key press starts a 3-2-1-GO countdown; at its end the
 * players' movement scripts and toxic waves are enabled and this component removes itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StartEndlessMulti : MonoBehaviour {
	public bool endMultiCoop; // sprawdza czy do starUI uzywac ui coop czy endless
	
	bool startCorut;
	public GameObject levelInfUI;
	public ToxicWave [] toxicWaveScript;
	public PlayerManagerMulti1 [] playerScript;
	public PlayerManagerMultiWinter [] playerScriptWinter;
	public PlayerManagerMultiAstro [] playerScriptAstro;
	public GameObject[] playerStarEndUI;
	public GameObject[] playerScens;
	public GameObject[] playerOnOffPanel;
	public GameObject[] playerStatUi;

	int timeStartLevel;
	public Text timerStartGame;
	public GameObject redFlare;
	float secondTemp = 1;

	// Use this for initialization
	void Start () {
		OnSettingsMultiGame();
	}
	
	// Update is called once per frame
	void Update () {
		// startCorut stops the countdown from starting twice. Resetting the axes keeps the
		// starting key press from also reaching the players' input.
		if(Input.anyKey && !startCorut) {
			Input.ResetInputAxes();
			StartCoroutine("StartGameMulti");
		}
	}

	public void StartPlayer() {
		// Uses the first non-empty array in the order standard, winter, astro. Its indices must
		// match player slots 0 to 3.
		for(int i = 0; i < 4; i++) {
			if(SaveData.staUseGameData.playerData[i].isPlayerOn) {
				if(playerScript.Length > 0)
					playerScript[i].enabled = true;
					
				else if(playerScriptWinter.Length > 0)
					playerScriptWinter[i].enabled = true;
				else
					playerScriptAstro[i].enabled = true;

				toxicWaveScript[i].enabled = true;
			}
		}
	}
	
	public void OnSettingsStarEndUI() {
		if(!endMultiCoop) {
			// Shows the end UI for the first countPlayer entries. It is called once per active
			// player, setting the same objects each time.
			for(int i=0;i<SaveData.staUseGameData.countPlayer;i++) {
				playerStarEndUI[i].SetActive(true);
			}
		}
	}

	public void OnSettingsMultiGame() {
		// With fewer than three players, each active player gets half the screen: the first at y
		// 0.5 and the second at y 0. With three or four, the rects are left unchanged.
		float cameraRectY = 1; //0 gora, 1 dol
		for(int i=0;i<4;i++) {
			if(SaveData.staUseGameData.playerData[i].isPlayerOn) {
				OnSettingsStarEndUI();
				if(SaveData.staUseGameData.countPlayer < 3) { // ustawia na ekranie
					cameraRectY -= 0.5f;
					playerScens[i].transform.GetComponentInChildren<Camera>().rect = new Rect(0, cameraRectY, 1, 0.5f);
					// daje w prawym gornym rogu mozliwosc zabicia gracza w endless wins, coop jest losse
					if(endMultiCoop)
						playerStatUi[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(213.5f ,-16);
				}
			}else {
				// An unused slot shows its off panel and hides its wave and the first child of its
				// scene. The whole scene is hidden only with fewer than three players.
				playerOnOffPanel[i].SetActive(true);
				toxicWaveScript[i].gameObject.SetActive(false);
				playerScens[i].transform.GetChild(0).gameObject.SetActive(false);
				if(SaveData.staUseGameData.countPlayer < 3) {
					playerScens[i].SetActive(false);
				}
			}
		}
	}

	public IEnumerator StartGameMulti() {
		startCorut = true;
		levelInfUI.SetActive(false);
		timerStartGame.gameObject.SetActive(true);
		timerStartGame.text = 3.ToString();
		yield return new WaitForSeconds(secondTemp);
		timerStartGame.text = 2.ToString();
		yield return new WaitForSeconds(secondTemp);
		timerStartGame.text = 1.ToString();
		yield return new WaitForSeconds(secondTemp);
		timerStartGame.text = "GO";
		redFlare.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		redFlare.SetActive(false);
		StartPlayer();
		yield return new WaitForSeconds(0.5f);
		timerStartGame.gameObject.SetActive(false);
		// Removes only this component; its game object stays.
		Destroy(this);
	}
}
