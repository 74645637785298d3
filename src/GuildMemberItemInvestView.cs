/*
 * Row in the contribution ranking. The owner assigns rankInfo and calls BindWidgets once to cache
 * the four text fields. ShowInfo then fills rank, member name, contributed value and role name
 * from that record.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// 投资成员条item
/// </summary>
public class GuildMemberItemInvestView : MonoBehaviour
{
    /// <summary>
    /// Set by the owner before ShowInfo; its memberInfo must carry the profile and the role that
    /// are shown.
    /// </summary>
    public GuildContributeRankInfo rankInfo;
    private Text m_txtRank;
    private Text m_txtName;
    private Text m_txtPosition;
    private Text m_txtInvestCoin;

    public void ShowInfo()
    {
        UserProxy userOpt = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        GuildProxy guildOpt = AppFacade.Instance.RetrieveProxy(GuildProxy.NAME) as GuildProxy;
        //
        UIHelper.SetText(m_txtRank, rankInfo.rank.ToString());
        UIHelper.SetText(m_txtName, rankInfo.memberInfo.profile.name);
        UIHelper.SetText(m_txtInvestCoin, rankInfo.value.ToString());
        // The numeric role is turned into display text through GuildUtil.
        UIHelper.SetText(m_txtPosition, GuildUtil.GetPositionName(rankInfo.memberInfo.role));
    }

    public void BindWidgets()
    {
        m_txtRank = GoHelper.Get<Text>(transform, "txt_rank_num");
        m_txtName = GoHelper.Get<Text>(transform, "txt_name");
        m_txtPosition = GoHelper.Get<Text>(transform, "txt_position");
        m_txtInvestCoin = GoHelper.Get<Text>(transform, "txt_invest");
    }
}
