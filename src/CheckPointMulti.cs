/*
 * Turns a trigger zone into a checkpoint for local co-op. The first player-tagged collider to
 * enter lights the sign, plays a sound and removes the collider, so each checkpoint fires once.
 * The static instance holds the rightmost activated checkpoint, and activation while it is null
 * also revives dead players there. In Awake the whole object is removed when modeID is 0, and only
 * this component is removed in network or single-player mode.
 */
using UnityEngine;

public class CheckPointMulti : MonoBehaviour {

    public static CheckPointMulti instance;
    public GameObject sign;
    public AudioClip checkSignAudio;

    public bool checkPointOn;
    public GameObject[] playerObj;



    /// <summary>
    /// Destroy is deferred to the end of the frame, so both checks still run and both removals can
    /// be queued.
    /// </summary>
    void Awake() {
        if (SaveData.staUseGameData.modeID == 0) {
            Destroy(gameObject);
        }

        if (SaveData.staUseGameData.networkMode || SaveData.staUseGameData.singlePlayerMode) {
            Destroy(this);
        }
    }

    void OnTriggerEnter2D(Collider2D other) {
        string tagObj = other.tag;
        // Any other tag is ignored, so only the four player objects can activate the checkpoint.
        if (tagObj == "Player1" || tagObj == "Player2" || tagObj == "Player3" || tagObj == "Player4") {
            ActiveCheckPoint();
        }
    }

    void ActiveCheckPoint() {
        Destroy(GetComponent<BoxCollider2D>());
        sign.SetActive(true);
        checkPointOn = true;
        // Expects a scene object named "Scripts" that carries an AudioSource.
        GameObject.Find("Scripts").GetComponent<AudioSource>().PlayOneShot(checkSignAudio);
        // Players are revived only by the first checkpoint reached. A later one becomes the
        // current instance only if it lies further right.
        if (instance == null) {
            instance = this;
            AlivePlayer();
        }
        else if (transform.position.x > instance.transform.position.x) {
            instance = this;
        }
    }

    void AlivePlayer() {
        CameraResizeFollow cameraScript = CameraResizeFollow.instance;
        // Walks all four slots, so playerObj needs four entries, even for players who have not
        // joined.
        for (int i = 0; i < 4; i++) {
            if (SaveData.staUseGameData.playerData[i].isPlayerOn && SaveData.staUseGameData.playerData[i].isPlayerDie) {
                playerObj[i].SetActive(true);
                // The astro player has no EnablePlayer; SetActive above brings it back.
                if (playerObj[i].GetComponent<PlayerManagerMulti1>() != null) {
                    playerObj[i].GetComponent<PlayerManagerMulti1>().EnablePlayer();
                }
                else {
                    playerObj[i].GetComponent<PlayerManagerMultiWinter>()?.EnablePlayer();
                }
                // Each revived player takes one off the camera's destrPlayer count and clears
                // lastPlayer, keeping the camera's tally in step with the living players.
                cameraScript.lastPlayer = false;
                cameraScript.destrPlayer -= 1;
                cameraScript.t1 = 0;
                playerObj[i].transform.position = gameObject.transform.position;
                SaveData.staUseGameData.playerData[i].isPlayerDie = false;
            }
        }
    }
}
