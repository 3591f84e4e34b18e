using UnityEngine;

/// <summary>
/// Defines the minimal requirements for a PUN Pool, with methods to instantiate and destroy.
/// </summary>
public interface IPunPrefabPool
{
    /// <summary>Called to get an instance.</summary>
    /// <remarks>
    /// Must return an inactive instance. The instance must not be destroyed.
    /// After calling Instantiate, PUN will reconfigure the PhotonView component and (enable it) and then call OnPhotonInstantiate on it.
    /// If all PhotonViews get (re)initialized is checked by the content of their ViewID.
    /// </remarks>
    GameObject Instantiate(string prefabId, Vector3 position, Quaternion rotation);

    /// <summary>Called to destroy (or just return) the instance.</summary>
    void Destroy(GameObject gameObject);
}
