/*
 * Registers as a PureMVC proxy under the static NAME; its constructor and finalizer call message
 * hooks with empty bodies, and the lifecycle overrides only call the base.
 */
using UnityEngine;
using PureMVC.Interfaces;

public class PlayProxy : Proxy, IProxy
{
    public static string NAME = "PlayProxy";

    public PlayProxy() : base(NAME)
    {
        RegisterMessage();
    }

    ~PlayProxy()
    {
        RemoveMessage();
    }

    public override void OnRegister()
    {
        base.OnRegister();
    }

    public override void OnRemove()
    {
        base.OnRemove();
    }

    void RegisterMessage()
    {
    }

    void RemoveMessage()
    {
    }
}
