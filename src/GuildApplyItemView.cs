/*
 * One row in the guild join-request list. It shows the applicant's avatar, level, name and trophy
 * count, and lets a member whose role can approve joins accept or reject the request. BindWidgets
 * must run once before ShowInfo, and RequestInfo must be set before ShowInfo or any click. Accept
 * and reject both send an answer for this request's id in the proxy's guild. On callback, both
 * show GuildApplyView again.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GuildApplyItemView : MonoBehaviour
{
    /// <summary>
    /// GuildApplyView sets this for each recycled row before it calls ShowInfo.
    /// </summary>
    public GuildRequestVo RequestInfo;

    private Image m_avatar;
    private TextMeshProUGUI m_txtLevel;
    private Text m_txtName;
    private TextMeshProUGUI m_txtContribution;
    private Button m_btnSetting;

    public void ShowInfo()
    {
        UserProxy proxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME)
            as UserProxy;
        BriefUserInfoVo info = RequestInfo.profile;

        m_avatar.sprite                 = AtlasUtil.GetAvatar(info.role);
        UIHelper.SetText(m_txtLevel,            info.level.ToString());
        UIHelper.SetText(m_txtName,             info.name);
        // The contribution field shows the applicant's trophy value.
        UIHelper.SetText(m_txtContribution,     info.trophy.ToString());
    }

    public void BindWidgets()
    {
        m_avatar = GoHelper.Get<Image>(transform, "img_avatar");
        m_txtLevel = GoHelper.Get<TextMeshProUGUI>(transform, "txt_lv_play");
        m_txtName = GoHelper.Get<Text>(transform, "txt_name");
        m_txtContribution = GoHelper.Get<TextMeshProUGUI>(transform, "txt_value_num");

        Button btnReject = GoHelper.Get<Button>(transform, "btn_no");
        Button btnAccept = GoHelper.Get<Button>(transform, "btn_set_menber");

        btnReject.onClick.AddListener(OnClickReject);
        btnAccept.onClick.AddListener(OnClickAccept);

        GuildProxy GuildProxy = AppFacade.Instance.RetrieveProxy(GuildProxy.NAME)
            as GuildProxy;

        // Members whose guild role cannot approve joins get no accept or reject buttons. The role
        // is read only once, at binding time, so a later role change does not update them.
        if (GuildUtil.CanApproveJoin(GuildProxy.UserInfoResult.role) == false)
        {
            btnReject.gameObject.SetActive(false);
            btnAccept.gameObject.SetActive(false);
        }

        TButton m_btnPortrait = GoHelper.Get<TButton>(transform, "img_bg_avatar");
        m_btnPortrait.onClick.AddListener(() =>
            {
                UserProxy proxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME)
                    as UserProxy;

                // Tapping the portrait opens another player's profile, but does nothing for the
                // user's own uid.
                if (proxy.UserInfo.uid != RequestInfo.profile.uid)
                {
                    SingletonMonoBehaviour<UIMgr>.Instance.Show<OtherPlayerInfoView>(RequestInfo.profile.uid, false);
                }
            }
        );
    }

    private void OnClickReject()
    {
        GuildProxy proxy = AppFacade.Instance.RetrieveProxy(GuildProxy.NAME)
            as GuildProxy;
        proxy.SendAnswerRequest(proxy.Gid, RequestInfo.id, GuildConst.Reject, () =>
            {
                SingletonMonoBehaviour<UIMgr>.Instance.Show<GuildApplyView>();
            }
        );
    } 

    private void OnClickAccept()
    {
        GuildProxy proxy = AppFacade.Instance.RetrieveProxy(GuildProxy.NAME)
            as GuildProxy;
        proxy.SendAnswerRequest(proxy.Gid, RequestInfo.id, GuildConst.Accept, () =>
            {
                SingletonMonoBehaviour<UIMgr>.Instance.Show<GuildApplyView>();
            }
        );
    }
}
