/*
 * Popup that shows one guild member, taken from Data as a GuildMemberVo, and lets the current
 * leader act on that member. Awake binds the widgets and click listeners once, and each Active
 * calls ShowInfo. ShowInfo fills the labels and stores the profile in UserInfo, which the click
 * handlers use in their prompts. Each button opens a confirmation box, and the kick or role change
 * is sent through GuildProxy only from that box's confirm callback.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class GuildMemberSetView : UIView {

    /// <summary>
    /// Set by ShowInfo. The click handlers read its name, so they depend on Active having run
    /// first.
    /// </summary>
    BriefUserInfoVo UserInfo;

        UnityEngine.UI.Image m_avatar;

        TextMeshProUGUI m_txtLevel;

        Text m_txtName;

        TextMeshProUGUI m_txtPosition;

        TextMeshProUGUI m_txtContribution;

        TextMeshProUGUI m_txtInvestCoin;

        UnityEngine.UI.Text m_txtOnline;

        UnityEngine.UI.Button m_btnKick;

        UnityEngine.UI.Button btnReferral;

        UnityEngine.UI.Button m_btnSetTo;

        TextMeshProUGUI m_txtBtnSetToTxt;

    public GuildMemberSetView() : base(UIType.Normal, UIMode.DoNothing, UICollider.Normal) {
        UIName = "UI_GuildMemberSet";
        UIPath = PathUtil.GetUIPath(UIName);
    }

    void ShowInfo() {
        var proxy = AppFacade.Instance.RetrieveProxy(GuildProxy.NAME) as GuildProxy;
        GuildMemberVo MemberInfo = Data as GuildMemberVo;
        UserInfo = MemberInfo.profile;
        m_avatar.sprite = AtlasUtil.GetAvatar(UserInfo.role);
        LanguageVo OnlineStatus = UserInfo.isOnline ? I18nCfg.GetI18n ("txt_online") : I18nCfg.GetI18n ("txt_offline");

        UIHelper.SetText(m_txtLevel, UserInfo.level.ToString());
        UIHelper.SetText(m_txtName, UserInfo.name);
        // The label bound as contribution shows the profile's trophy count, while the invest label
        // shows the member's guild totalContribution.
        UIHelper.SetText(m_txtContribution, UserInfo.trophy.ToString());
        UIHelper.SetText(m_txtInvestCoin, MemberInfo.totalContribution.ToString());
        UIHelper.SetText(m_txtOnline, OnlineStatus);
        UIHelper.SetText(m_txtPosition, GuildUtil.GetPositionName(MemberInfo.role));

        // The check uses the viewer's own role from proxy.UserInfoResult, not the shown member's
        // role, so only a leader sees the referral and set-to buttons. The set-to caption follows
        // the member's role: a Member gets the promote text, and any other role, such as Coleader,
        // gets the demote text.
        if (proxy.UserInfoResult.role == GuildConst.Leader)
        {
            btnReferral.gameObject.SetActive(true);
            m_btnSetTo.gameObject.SetActive(true);
            if (MemberInfo.role == GuildConst.Member) {
                UIHelper.SetText (m_txtBtnSetToTxt, I18nCfg.GetI18n ("txt_set_coleader"));
            } else {
                UIHelper.SetText(m_txtBtnSetToTxt, I18nCfg.GetI18n("txt_set_member"));
            }
        }
        else
        {
            btnReferral.gameObject.SetActive(false);
            m_btnSetTo.gameObject.SetActive(false);
        }
    }

    void OnClickKick() {
        string content = string.Format(I18nCfg.GetI18nWithLang("txt_guild_tip_kick"), UserInfo.name);
        UIHelper.ShowMsgBox(content, null, () =>
            {
                var proxy = AppFacade.Instance.RetrieveProxy(GuildProxy.NAME) as GuildProxy;
                // Data is read again when the box is confirmed, so the uid sent is the one the
                // popup holds at that moment.
                GuildMemberVo data = Data as GuildMemberVo;
                proxy.SendKick(data.uid);
            }
        );
    }

    void OnClickReferral() {
        string content = string.Format(I18nCfg.GetI18nWithLang("txt_guild_tip_change_president"), UserInfo.name);
        UIHelper.ShowMsgBox(content, null, () => {
            var proxy = AppFacade.Instance.RetrieveProxy(GuildProxy.NAME) as GuildProxy;
            GuildMemberVo data = Data as GuildMemberVo;
            // Sending GuildConst.Leader with another member's uid hands leadership to that member,
            // whose name appears in the prompt.
            proxy.SendChangeRole(proxy.Gid, data.uid, GuildConst.Leader);
        });
    }

    /// <summary>
    /// The member's role is read at click time and captured by the callback. A Member is promoted
    /// to Coleader, and any other role is set back to Member. For example, a Coleader sees the undo
    /// prompt, and confirming sends Member.
    /// </summary>
    void OnClickSetTo() {
        var proxy = AppFacade.Instance.RetrieveProxy(GuildProxy.NAME) as GuildProxy;
        GuildMemberVo MemberInfo = Data as GuildMemberVo;
        string content1 = string.Format(I18nCfg.GetI18nWithLang("txt_guild_tip_set_vice_president"), UserInfo.name);
        string content2 = string.Format(I18nCfg.GetI18nWithLang("txt_guild_tip_undo_vice_president"), UserInfo.name);
        UIHelper.ShowMsgBox(MemberInfo.role == GuildConst.Member ? content1 : content2, null, () => {
			if (MemberInfo.role == GuildConst.Member) {
				proxy.SendChangeRole(proxy.Gid, MemberInfo.uid, GuildConst.Coleader);
			} else {
				proxy.SendChangeRole(proxy.Gid, MemberInfo.uid, GuildConst.Member);
			}
        });
    }

	public override void Awake(GameObject go) {
		base.Awake (go);
		BindWidgets ();
	}
	
	void BindWidgets()
	{
		m_avatar = GoHelper.Get<UnityEngine.UI.Image>(transform, "img_avatar", false);
		m_txtLevel = GoHelper.Get<TextMeshProUGUI>(transform, "txt_lv", false);
		m_txtName = GoHelper.Get<UnityEngine.UI.Text>(transform, "txt_name", false);
        m_txtPosition = GoHelper.Get<TextMeshProUGUI>(transform, "txt_position_name", false);
		m_txtContribution = GoHelper.Get<TextMeshProUGUI>(transform, "txt_value_num", false);
		m_txtInvestCoin = GoHelper.Get<TextMeshProUGUI>(transform, "txt_invest_num", false);
		m_txtOnline = GoHelper.Get<UnityEngine.UI.Text>(transform, "txt_status", false);
		m_btnKick = GoHelper.Get<UnityEngine.UI.Button>(transform, "btn_kick", false);
        btnReferral = GoHelper.Get<UnityEngine.UI.Button>(transform, "btn_referral", false);
		m_btnSetTo = GoHelper.Get<UnityEngine.UI.Button>(transform, "btn_set_to", false);
        // Looked up under m_btnSetTo rather than the view's transform, so that button must be
        // bound first.
        m_txtBtnSetToTxt = GoHelper.Get<TextMeshProUGUI>(m_btnSetTo, "txt_set_to");

		// Listeners are added in Awake, not Active, so repeated activations do not stack duplicate
		// handlers.
		m_btnKick.onClick.AddListener(OnClickKick);
        btnReferral.onClick.AddListener(OnClickReferral);
        m_btnSetTo.onClick.AddListener(OnClickSetTo);
	}

	public override void Active() {
		base.Active ();
        ShowInfo();
	}

	public override void Refresh() {
		base.Refresh ();
	}

	public override void Hide() {
		base.Hide ();
	}
}
