/*
 * Sets up each avatar differently for the local and remote copies. The owner's copy becomes the
 * target for input, the camera and, in endless mode, ToxicWave. Remote copies lose their
 * PlayerManagerNetwork and are untagged, and in endless mode they also lose their collider and
 * Rigidbody2D. The end-of-game RPC that explodes and/or hides the avatar on every client is also
 * here.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerNetOptions : Photon.MonoBehaviour
{
    public bool endlessMode;
    private PhotonView mPhotonView;
    public Text nameUpPlayer;
    [HideInInspector]
    public PlayerManagerNetwork scriptPlayer;
    public static PlayerNetOptions instance;

    void Awake()
    {   
        // Any avatar created on this client after the local player died or finished is deactivated
        // at once.
        if (InstantiatePlayerNet.playerDie || InstantiatePlayerNet.playerEnd)
        {
            gameObject.SetActive(false);
            return;
        }
    }
	// Use this for initialization
	void Start () {

        mPhotonView = GetComponent<PhotonView>();
        nameUpPlayer.text = mPhotonView.owner.NickName;

        if (mPhotonView.isMine)
        {
            instance = this;
            scriptPlayer = GetComponent<PlayerManagerNetwork>();
            InputManagerNet.instance.playerScript = scriptPlayer;
            CameraFollow.instance.cel = gameObject;

            if (endlessMode)
                ToxicWave.instance.rbPlayer = GetComponent<Rigidbody2D>();


            // An avatar spawned after the game has started is placed just below the camera and
            // given the facing saved by PlayerManagerNetwork.Flip, then its controller is switched
            // on.
            if (GamePhotonManager.isGameStart)
            {
                transform.position = new Vector3(CameraFollow.instance.transform.position.x, CameraFollow.instance.transform.position.y - 0.55f, 0f);
                transform.localScale = GamePhotonManager.temScalePlayer;
                scriptPlayer.enabled = true;
                InstantiatePlayerNet.localPlayer = gameObject;
            }
        }
        else
        {
            Destroy(GetComponent<PlayerManagerNetwork>());
            gameObject.tag = "Untagged";
            if (endlessMode)
            {
                GetComponent<BoxCollider2D>().enabled = false;
                Destroy(GetComponent<Rigidbody2D>());
            }

        }
    }

    public void GameEndPun(bool lose, bool boom)
    {
        // PhotonTargets.All runs SendGamaEnd on every client, this one included; boom spawns the
        // explosion and lose deactivates the avatar.
        mPhotonView.RPC("SendGamaEnd", PhotonTargets.All, lose, boom);
    }

    [PunRPC]
    void SendGamaEnd(bool lose, bool boom)
    {
        if (boom)
            Instantiate(Resources.Load("Prefab/Boom"), gameObject.transform.position, Quaternion.identity);

        if (lose)
            gameObject.SetActive(false);
    }

    
}
