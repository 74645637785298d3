/// <summary>
/// Holds the time-limited purchase activity as a cached PurchaseInfo and keeps views in step with
/// it. SendInfo fetches it, OnRecv takes a pushed copy, and SendGetReward claims one goal. Each of
/// these then raises the hall button-state notification, and the two request replies also raise the
/// show-view one. HasReward reads the cache to tell whether any goal can be claimed now.
/// </summary>
public class MidautumnProxy : Proxy
{
    public static string NAME = "MidautumnProxy";
    private PurchaseInfo m_purchaseInfo;

    public MidautumnProxy()
        : base(NAME)
    {
    }

    public void SendInfo()
    {
        NetHelper.Instance.Send<LimitPurchaseRes>("timeLimitPurchaseInfo", null, delegate (LimitPurchaseRes res) {
            m_purchaseInfo = res.result.activity;
            AppFacade.Instance.SendNotification("VIEW_MIDAUTUMN_SHOW_VIEW");
            AppFacade.Instance.SendNotification("VIEW_HALL_MIDAUTUMN_BTN_STATE");
        });
    }

    public void SendGetReward(int rewardId)
    {
        LimitPurchaseRewardReq req = new LimitPurchaseRewardReq();
        req.rewardId = rewardId;
        NetHelper.Instance.Send<LimitPurchaseRewardRes>("timeLimitPurchaseReward", req, delegate (LimitPurchaseRewardRes recv) {
            // The cached goal is flagged only once the server replies, so the redraw below shows
            // it claimed without a refetch. Only the first goal whose rewardId matches is changed.
            foreach (var v in m_purchaseInfo.goals)
            {
                if (v.rewardId == rewardId)
                {
                    v.rewarded = true;
                    break;
                }
            }
            AppFacade.Instance.SendNotification("VIEW_MIDAUTUMN_SHOW_VIEW");
            AppFacade.Instance.SendNotification("VIEW_HALL_MIDAUTUMN_BTN_STATE");
            SingletonMonoBehaviour<UIMgr>.Instance.Show<ObtainItemView>(recv.result, false);
            UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
            userProxy.SendMeImportantInfo();
        });
    }

    public void OnRecv(PurchaseInfo info)
    {
        // A pushed update only refreshes the hall button state; the activity view is not redrawn
        // here.
        m_purchaseInfo = info;
        AppFacade.Instance.SendNotification("VIEW_HALL_MIDAUTUMN_BTN_STATE");
    }

    public PurchaseInfo GetPurchaseInfo()
    {
        return m_purchaseInfo;
    }

    public bool HasReward()
    {
        if(m_purchaseInfo == null)
        {
            return false;
        }

        foreach (var v in m_purchaseInfo.goals)
        {
            // A goal counts when it is unclaimed and reached. With curGem 150, an unclaimed goal
            // at gem 100 returns true, but one at 300 does not.
            if (v.rewarded == false && m_purchaseInfo.curGem >= v.gem)
            {
                return true;
            } 
        }

        return false;
    }
}
