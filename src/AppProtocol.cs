/*
 * Routes each received payload through the sealed Recv into a subclass's OnRecv, and lets
 * subclasses report completion to the protocol manager when registered.
 */
using System.Security.Cryptography;
using UnityEngine;

public abstract class AppProtocol : BaseProtocol
{
    public sealed override void Recv (string payload)
    {
        OnRecv (payload);
    }

    public abstract void OnRecv (string payload);
    protected void CompleteCallBack (BaseProtocol baseProtocol)
    {
        var prtMgr = AppFacade.Instance.GetMgr<ProtocolMgr> ("ProtocolMgr");
        if (prtMgr != null)
        {
            prtMgr.CompleteCallBack (baseProtocol);
        }
    }
}
