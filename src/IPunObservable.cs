/// <summary>
/// Defines the OnPhotonSerializeView method to make it easy to implement correctly for observation.
/// </summary>
public interface IPunObservable
{
	/// <summary>
	/// Called by PUN several times per second, so that your script can write and read synchronization data for the PhotonView.
	/// </summary>
	/// <remarks>
	/// This method will be called in scripts that are assigned as Observed component of a PhotonView.<br/>
	///
	/// PhotonNetwork.SerializationRate affects how often this method is called.<br/>
	/// PhotonNetwork.SendRate affects how often packages are sent by this client.<br/>
	///
	/// Implementing this method, you can customize which data a PhotonView regularly synchronizes.
	/// Your code defines what is being sent (content) and how your data is used by receiving clients.
	///
	/// Unlike other callbacks, <i>OnPhotonSerializeView only gets called when it is assigned to a PhotonView</i> as PhotonView.observed script.
	///
	/// To make use of this method, the PhotonStream is essential. It will be in "writing" mode" on the client that controls a
	/// PhotonView (PhotonStream.IsWriting == true) and in "reading mode" on the remote clients that just receive that the
	/// controlling client sends.
	///
	/// If you skip writing any value into the stream, PUN will skip the update. Used carefully, this can conserve bandwidth
	/// and messages (which have a limit per room/second).
	///
	/// Note that OnPhotonSerializeView is not called on remote clients when the sender does not send any update. This can
	///'t be used as alive-check.
	///
	/// Implements:  https://doc.photonengine.com/en-us/pun/current/gameplay/communications#pun_callback_ipunobservable
	/// </remarks>
	/// <example>
	/// The following example is based on our Tanks demo. It uses two observed scripts, this one and PlayerControl
	/// to synchronize the player's forward direction as well as turret angle.
	/// <code><![CDATA[
	/// using UnityEngine;
	/// using System.Collections;
	/// using Photon.Pun;
	///
	/// public class TankShooting : Photon.MonoBehaviour, IPunObservable
	/// {
	///		// ...
	///
	///		public void Update ()
	///		{
	///			if (View.IsMine == false)
	///			{
	///				// network player, smooth remote view
	///				this.turret.transform.rotation = Quaternion.Lerp(this.turret.transform.rotation, this.currentTurretRotation, Time.deltaTime * 5);
	///			}
	///
	///			// ...
	///		}
	///
	///		void IPunObservable.OnPhotonSerializeView (PhotonStream stream, PhotonMessageInfo info)
	///		{
	///			if (stream.IsWriting == true)
	///			{
	///				// We own this player: send the others our data
	///				stream.SendNext(this.turret.transform.rotation);
	///			}
	///			else
	///			{
	///				// Network player, receive data
	///				this.currentTurretRotation = (Quaternion)stream.ReceiveNext();
	///			}
	///		}
	/// }
	/// ]]></code>
	/// </example>
	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
}
