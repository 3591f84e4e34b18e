/*
 * Prepares and starts a local multiplayer level. Start rotates the players' spawn points and lays
 * out the end, stat and star panels for the players who have joined. Update waits for any key and
 * starts the StartGameMulti coroutine once. That coroutine counts down 3, 2, 1 one second apart,
 * shows GO, enables each joined player's controller and unpauses the level timer. Half a second
 * later it hides the countdown and removes this component.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;



public class StartMultiNormal : MonoBehaviour {


    public bool multiVs;


    /// <summary>
    /// Set by the coroutine itself so that keys held during the countdown do not start it again.
    /// </summary>
    bool startCorut;
    public LevelTimer timerLevel;
    public GameObject levelInfUI;

    public PlayerManagerMulti1[] playerScript;
    public PlayerManagerMultiWinter[] playerScriptWinter;
    public PlayerManagerMultiAstro[] playerScriptAstro;

    public GameObject[] playerEndUi;
    public GameObject[] playerStatUi;
    public GameObject[] playerObj;
    public GameObject[] playerUpName;
    public GameObject[] playerStarEndUI;

    int timeStartLevel;
    public Text timerStartGame;

    public GameObject redFlare;

    Vector3[] startPos = new Vector3[4];
    float secondTemp = 1;

    // Use this for initialization
    void Start() {
        ChangeStartPos();
        OnSettingsEndUI();
        OnSettingsStatUI();
        OnSettingsStarEndUI();
    }

    // Update is called once per frame
    void Update() {
        if (Input.anyKey) {
            if (!startCorut) {
                // Clears the input axes so the key that starts the countdown is not read as
                // movement.
                Input.ResetInputAxes();
                StartCoroutine("StartGameMulti");
            }
        }
    }

    /// <summary>
    /// Chooses the controller type by which array has entries: the plain one first, then winter,
    /// then astro. The chosen array needs four entries.
    /// </summary>
    public void StartPlayer() {
        for (int i = 0; i < 4; i++) {
            if (SaveData.staUseGameData.playerData[i].isPlayerOn) {
                playerEndUi[i].SetActive(true);
                if (playerScript.Length > 0) {
                    playerScript[i].enabled = true;
                }
                else if (playerScriptWinter.Length > 0) {
                    playerScriptWinter[i].enabled = true;
                }
                else {
                    playerScriptAstro[i].enabled = true;
                }
            }
        }

    }

    /// <summary>
    /// With fewer than three players, the first joined panel moves to panel 0's x and every later
    /// one to panel 1's x, both at y 0. For example, if only players 2 and 4 joined, they take
    /// those two positions in that order.
    /// </summary>
    public void OnSettingsEndUI() {
        Vector2 panel1Pos = playerEndUi[1].GetComponent<RectTransform>().anchoredPosition;
        Vector2 panel0Pos = playerEndUi[0].GetComponent<RectTransform>().anchoredPosition;
        float panelX = panel0Pos.x;
        for (int i = 0; i < 4; i++) {
            if (SaveData.staUseGameData.playerData[i].isPlayerOn) {
                playerEndUi[i].SetActive(true);
                if (SaveData.staUseGameData.countPlayer < 3) {
                    playerEndUi[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(panelX, 0);
                    panelX = panel1Pos.x;
                }
            }
        }
    }

    void ChangeStartPos() {
        for (int i = 0; i < 4; i++) {
            // Spawn points are read from the players' placed positions before any player is moved.
            startPos[i] = playerObj[i].transform.position;
        }
        int spawnIndex = 0;
        int spawnOrder = 0;
        // Each active player, counted in order, takes spawn point (order + startPosCount),
        // wrapping past countPlayer. For example, with 3 players and startPosCount 2 they get
        // points 2, 0, 1.
        for (int i = 0; i < 4; i++) {
            if (SaveData.staUseGameData.playerData[i].isPlayerOn) {
                spawnIndex = spawnOrder + SaveData.staUseGameData.startPosCount;
                if (spawnIndex >= SaveData.staUseGameData.countPlayer) {
                    spawnIndex -= SaveData.staUseGameData.countPlayer;
                }
                playerObj[i].transform.position = startPos[spawnIndex];
                spawnOrder++;
            }
        }
        // Advances the offset once per level start, wrapping at countPlayer; with three players it
        // runs 0, 1, 2, 0.
        SaveData.staUseGameData.startPosCount++;
        if (SaveData.staUseGameData.startPosCount >= SaveData.staUseGameData.countPlayer) {
            SaveData.staUseGameData.startPosCount = 0;
        }
    }

    /// <summary>
    /// The four panels' anchors are copied first so they can be handed out by slot. Joined players
    /// take slots in order without gaps: if players 1 and 3 joined, player 3's panel gets slot 1's
    /// anchors.
    /// </summary>
    public void OnSettingsStatUI() {
        int slot = 0;
        Vector2[] wartSMax = new Vector2[4];
        wartSMax[0] = playerStatUi[0].GetComponent<RectTransform>().anchorMax;
        wartSMax[1] = playerStatUi[1].GetComponent<RectTransform>().anchorMax;
        wartSMax[2] = playerStatUi[2].GetComponent<RectTransform>().anchorMax;
        wartSMax[3] = playerStatUi[3].GetComponent<RectTransform>().anchorMax;

        Vector2[] wartSMin = new Vector2[4];
        wartSMin[0] = playerStatUi[0].GetComponent<RectTransform>().anchorMin;
        wartSMin[1] = playerStatUi[1].GetComponent<RectTransform>().anchorMin;
        wartSMin[2] = playerStatUi[2].GetComponent<RectTransform>().anchorMin;
        wartSMin[3] = playerStatUi[3].GetComponent<RectTransform>().anchorMin;


        for (int i = 0; i < 4; i++) {
            if (SaveData.staUseGameData.playerData[i].isPlayerOn) {
                playerObj[i].SetActive(true);
                playerUpName[i].SetActive(true);
                playerStatUi[i].SetActive(true);
                print("i" + i + "j" + slot);
                playerStatUi[i].GetComponent<RectTransform>().anchorMax = wartSMax[slot];
                playerStatUi[i].GetComponent<RectTransform>().anchorMin = wartSMin[slot];

                slot++;
            }
        }
    }

    public void OnSettingsStarEndUI() {
        if (multiVs) {
            // Enables the first countPlayer star panels by index, not by which player slots have
            // joined.
            for (int i = 0; i < SaveData.staUseGameData.countPlayer; i++) {
                playerStarEndUI[i].SetActive(true);
            }
        }

    }

    public IEnumerator StartGameMulti() {
        startCorut = true;
        levelInfUI.SetActive(false);
        timerStartGame.gameObject.SetActive(true);
        timerStartGame.text = 3.ToString();
        // Each step waits secondTemp seconds, which is 1.
        yield return new WaitForSeconds(secondTemp);
        timerStartGame.text = 2.ToString();
        yield return new WaitForSeconds(secondTemp);
        timerStartGame.text = 1.ToString();
        yield return new WaitForSeconds(secondTemp);
        timerStartGame.text = "GO";
        StartPlayer();
        timerLevel.paused = false;
        yield return new WaitForSeconds(0.5f);
        timerStartGame.gameObject.SetActive(false);
        // Removing the component stops Update from polling, so the countdown cannot start again.
        Destroy(this);
    }
}
