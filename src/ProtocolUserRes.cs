/*
 * Handles the userGet response, whose request carries no payload. The JSON is parsed on a worker
 * task. On the main thread the result replaces UserProxy's UserInfo, the manager hears that the
 * protocol completed, and VIEW_BOON_SET_DATA_MONTH_CARD is sent.
 */
using System.Security.Cryptography;
using UnityEngine;

public class ProtocolUserRes : AppProtocol
{
    public sealed override string GetAction ()
    {
        return "userGet";
    }

    public sealed override object GetPayLoad ()
    {
        return null;
    }

    public sealed override void OnRecv (string payload)
    {

        TaskThread.Instance.AddTask (() =>
        {
            var res = JsonUtil.DeserializeObject<UserRes> (payload);
            MgrHelper.MainThreadQueueMgr.AddTask (() =>
            {
                var user = AppFacade.Instance.RetrieveProxy (UserProxy.NAME) as UserProxy;
                // If parsing yields null, UserInfo stays unchanged but completion is still
                // reported.
                if (user != null && res != null)
                {
                    user.UserInfo = res.result;
                }
                CompleteCallBack (this);

                AppFacade.Instance.SendNotification ("VIEW_BOON_SET_DATA_MONTH_CARD");
            });
        });
    }
}
