// Stand-in for Photon PUN classic's PhotonView and its MonoBehaviour bases: a view id and an
// owner, isMine for this client, RPCs to the [PunRPC] methods of the view's object (All and
// MasterClient reach this client when it qualifies; Others never do), and ownership transfer.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class PhotonView : Photon.MonoBehaviour
{
    public int viewID;
    public int ownerId;
    public List<Component> ObservedComponents = new List<Component>();

    public int OwnerActorNr { get { return ownerId; } }
    public PhotonPlayer owner { get { return PhotonNetwork.playerList.FirstOrDefault(p => p.ID == ownerId); } }
    public bool isMine { get { return ownerId == 0 ? PhotonNetwork.isMasterClient : ownerId == PhotonNetwork.player.ID; } }

    public void TransferOwnership(PhotonPlayer newOwner) { ownerId = newOwner == null ? 0 : newOwner.ID; }
    public void RequestOwnership() { ownerId = PhotonNetwork.player.ID; }

    public static PhotonView Find(int viewID) { return Object.FindObjectsOfType<PhotonView>().FirstOrDefault(v => v.viewID == viewID); }

    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        bool reachesMe = target == PhotonTargets.All || target == PhotonTargets.AllBuffered || target == PhotonTargets.AllViaServer
            || target == PhotonTargets.AllBufferedViaServer || target == PhotonTargets.MasterClient && PhotonNetwork.isMasterClient;
        if (!reachesMe) return;
        parameters = parameters ?? new object[0]; // RPC(name, target, null) sends no parameters
        foreach (UnityEngine.MonoBehaviour mb in gameObject.GetComponents<UnityEngine.MonoBehaviour>())
        {
            MethodInfo m = mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(x => x.Name == methodName && x.GetCustomAttribute<PunRPC>() != null && x.GetParameters().Length == parameters.Length);
            if (m != null) Engine.Invoke(mb, m, parameters);
        }
    }
}

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
    }

    public class PunBehaviour : MonoBehaviour
    {
        public virtual void OnJoinedLobby() { }
    }
}
