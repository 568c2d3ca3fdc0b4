// Stand-in for PUN classic's PhotonView and PunRPC (Photon is not available here): RPCs run locally, as on the only client.
using System;
using System.Reflection;
using UnityEngine;

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute
{
}

public class PhotonView : MonoBehaviour
{
    static int lastViewId;

    public int viewID;
    public int ownerId;
    public object[] instantiationData { get; set; }
    public bool isMine { get { return ownerId == PhotonNetwork.localPlayerId || (ownerId == 0 && PhotonNetwork.isMasterClient); } }

    void Awake()
    {
        if (viewID == 0)
        {
            viewID = NewViewId();
        }
    }

    internal static int NewViewId()
    {
        do
        {
            lastViewId++;
        }
        while (Find(lastViewId) != null);
        return lastViewId;
    }

    public static PhotonView Find(int viewID)
    {
        foreach (PhotonView view in FindObjectsOfType<PhotonView>())
        {
            if (view.viewID == viewID)
            {
                return view;
            }
        }
        return null;
    }

    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        if (target == PhotonTargets.Others || target == PhotonTargets.OthersBuffered || (target == PhotonTargets.MasterClient && !PhotonNetwork.isMasterClient))
        {
            return;
        }
        int receivers = 0;
        foreach (MonoBehaviour behaviour in gameObject.GetComponents<MonoBehaviour>())
        {
            foreach (MethodInfo method in behaviour.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                // A method matches only when its parameters pair one for one with the arguments;
                // PUN classic also accepts an RPC method whose last parameter is
                // PhotonMessageInfo, which this stub never passes, so such a method is not found
                // here.
                if (method.Name == methodName && method.IsDefined(typeof(PunRPC), true) && Matches(method.GetParameters(), parameters))
                {
                    method.Invoke(behaviour, parameters);
                    receivers++;
                }
            }
        }
        if (receivers == 0)
        {
            Debug.LogError("PhotonView with ID " + viewID + " has no method \"" + methodName + "\" marked with [PunRPC] that takes " + parameters.Length + " matching arguments.");
        }
    }

    static bool Matches(ParameterInfo[] methodParameters, object[] arguments)
    {
        if (methodParameters.Length != arguments.Length)
        {
            return false;
        }
        for (int i = 0; i < arguments.Length; i++)
        {
            if (arguments[i] != null && !methodParameters[i].ParameterType.IsAssignableFrom(arguments[i].GetType()))
            {
                return false;
            }
        }
        return true;
    }
}
