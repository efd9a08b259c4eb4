// Stand-in for Photon PUN classic's PhotonView, PhotonMessageInfo and [PunRPC] (the Photon cloud cannot be reached here).
using System;
using System.Reflection;

/// <summary>
/// Marks a method that RPCs may call by name.
/// </summary>
[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute
{
}

/// <summary>
/// Who sent a network message, and the view it is about; OnPhotonInstantiate gets it.
/// </summary>
public struct PhotonMessageInfo
{
    public PhotonPlayer sender;
    public PhotonView photonView;
}

/// <summary>
/// Network identity of a GameObject. RPCs run the [PunRPC] methods of the GameObject's components.
/// </summary>
public class PhotonView : UnityEngine.MonoBehaviour
{
    static int _lastViewId;

    /// <summary>Given in Awake when left at 0.</summary>
    public int viewID;

    /// <summary>The player whose object this is; null (or the local player) makes it the local player's.</summary>
    public PhotonPlayer owner;

    /// <summary>The data its owner passed to PhotonNetwork.Instantiate.</summary>
    public object[] instantiationData;

    public bool isMine
    {
        get { return owner == null || owner.IsLocal; }
    }

    void Awake()
    {
        if (viewID == 0)
        {
            viewID = ++_lastViewId;
        }
    }

    /// <summary>
    /// Runs the method on this client at once and sends it to the others (recorded in <see cref="PhotonServer.SentRpcs"/>).
    /// </summary>
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        PhotonServer.SentRpcs.Add(new PhotonServer.SentRpc { Method = methodName });
        Execute(methodName, parameters);
    }

    internal void Execute(string methodName, object[] parameters)
    {
        foreach (UnityEngine.MonoBehaviour behaviour in GetComponents<UnityEngine.MonoBehaviour>())
        {
            foreach (MethodInfo method in behaviour.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (method.Name == methodName && method.IsDefined(typeof(PunRPC), true) && method.GetParameters().Length == parameters.Length)
                {
                    method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, parameters, null);
                }
            }
        }
    }

    internal static void ResetIds()
    {
        _lastViewId = 0;
    }
}
