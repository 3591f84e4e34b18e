/*
 * Networked checkpoint: when a Player-tagged collider enters it, an RPC to all clients activates
 * it everywhere, and the checkpoint with the highest checkPointFarNr becomes the static instance.
 * Only the first activation, while instance is still null, also revives the local player at this
 * spot. Outside network mode the component destroys itself in Awake.
 */
using UnityEngine;
using System.Collections;

public class CheckpointNet : Photon.MonoBehaviour {
	public static CheckpointNet instance;
	public int checkPointFarNr;

	PhotonView mPhotonView;
	public GameObject sign;
	void Awake(){

		if(!SaveData.staUseGameData.networkMode){
			Destroy(this);
		}

	}
	// Use this for initialization
	void Start () {
		mPhotonView = GetComponent<PhotonView>();
	}

	void OnTriggerEnter2D(Collider2D other) {
		switch (other.tag){
			case "Player":
			// Each client that sees the trigger sends this RPC, so ActiveCheckPoint can arrive
			// more than once; removing the BoxCollider2D inside it stops further triggers on each
			// client.
			mPhotonView.RPC("ActiveCheckPoint",PhotonTargets.All);
			break;
		}
	}

	[PunRPC]
	 void ActiveCheckPoint(){
		{
			Destroy(GetComponent<BoxCollider2D>());
			sign.SetActive(true);

			if(instance == null){
				instance = this;
				AlivePlayer();
			}
			else{
				if(checkPointFarNr > instance.checkPointFarNr){
					instance = this;
				}
			}
		}
	}

	/// <summary>
	/// Acts only if the local player is marked dead: re-enables it, moves it to the checkpoint,
	/// restores input, hides the spectator and end texts, and sets the playerLose and playerEnd
	/// custom properties back to false.
	/// </summary>
	void AlivePlayer(){
				if(InstantiatePlayerNet.playerDie){
					InstantiatePlayerNet.playerDie = false;
					InstantiatePlayerNet.localPlayer.GetComponent<PlayerManagerNetwork>().EnablePlayer();
					InstantiatePlayerNet.localPlayer.transform.position = gameObject.transform.position;

					InputManagerNet.instance.enabled = true;

					ManagerNetworkNormalCoop.instance.endCameSeeOtherPlayer.SetActive(false);
					ManagerNetworkNormalCoop.instance.playerEndText.SetActive(false);

                	ExitGames.Client.Photon.Hashtable hash = new ExitGames.Client.Photon.Hashtable();
                	hash.Add("playerLose", false);
					hash.Add("playerEnd", false);
                	PhotonNetwork.player.SetCustomProperties(hash);

				}
			
	}

	[PunRPC]
	void OnPlayerAll(int id) {
		// Reactivates the GameObject of the PhotonView with the given view id.
		PhotonView.Find(id).gameObject.SetActive(true);
	}
}
