using System.Collections.Generic;

/// <summary>
/// First-time guides. The first role and the first treasure a player is given each open their
/// guide once; the mark that a guide was shown is kept on the server in the player's custom data
/// (GuideProxy). The guides join the hall's popup queue.
/// </summary>
public class GuideMgr
{
    private const string RoleGuideKey = "guide_role";
    private const string TreasureGuideKey = "guide_treasure";

    private static readonly GuideMgr m_instance = new GuideMgr();

    public static GuideMgr Instance
    {
        get { return m_instance; }
    }

    /// <summary>
    /// The role that the role guide is about, for the character screen; 0 for none.
    /// </summary>
    public int TmpGuideRoleId { get; set; }

    public void ShowRoleGuide(List<RewardVo> rewards)
    {
        RewardVo role = FindReward(rewards, ItemConst.RewardType_Role);
        if (role == null || !TakeGuide(RoleGuideKey))
        {
            return;
        }
        TmpGuideRoleId = role.typeId;
        PopWindowMgr.Instance.OnPustViewQueue<RoleGuideView>(null);
    }

    public void ShowTreasureGuide(List<RewardVo> rewards)
    {
        if (FindReward(rewards, ItemConst.RewardType_Treasure) == null || !TakeGuide(TreasureGuideKey))
        {
            return;
        }
        PopWindowMgr.Instance.OnPustViewQueue<TreasureGuideView>(null);
    }

    private static RewardVo FindReward(List<RewardVo> rewards, string type)
    {
        if (rewards == null)
        {
            return null;
        }
        foreach (RewardVo reward in rewards)
        {
            if (reward.type == type)
            {
                return reward;
            }
        }
        return null;
    }

    /// <summary>
    /// True only the first time: the guide is then marked as shown. Before the custom data has
    /// arrived no guide is shown.
    /// </summary>
    private static bool TakeGuide(string key)
    {
        GuideProxy proxy = AppFacade.Instance.RetrieveProxy(GuideProxy.NAME) as GuideProxy;
        if (proxy == null || proxy.m_allInfo == null || proxy.GetCustomDateValue(key) != string.Empty)
        {
            return false;
        }
        proxy.CustomDateUpdateReq(key, "1");
        return true;
    }
}
