/*
 * Lets the guild edit its notice. Text from an input field is checked for length and sent to the
 * server; only after the server's reply is the new text broadcast and the view closed. Cancel
 * closes the view without sending.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GuildBulletinView : UIView
{
    public GuildBulletinView()
           : base(UIType.Normal, UIMode.DoNothing, UICollider.Normal)
    {
        UIName = "UI_GuildBulletin";
        UIPath = PathUtil.GetUIPath(UIName);
    }

    InputField m_inputField;

    void OnClickCancel()
    {
        Hide();
    }

    void OnClickSure()
    {
        GuildProxy guildProxy = AppFacade.Instance.RetrieveProxy(GuildProxy.NAME) as GuildProxy;
        var introduction = m_inputField.text;
        // The length counts UTF-16 chars. A length of 0 or over 50 is refused with a red tip, so
        // 50 is the longest text accepted.
        if (introduction.Length == 0)
        {
            TipsNoticeView.Instance.ShowTipsRed(I18nCfg.GetI18nWithLang("txt_guild_notice_empty_tips"));
        }
        else if (introduction.Length > 50)
        {
            TipsNoticeView.Instance.ShowTipsRed(I18nCfg.GetI18nWithLang("txt_leave_message_limit"));
        }
        else
        {
            // The reply callback broadcasts the text as view_guild_notice_update with a LanguageVo
            // body. Hide runs only there, so the view stays open until the reply arrives.
            guildProxy.SendUpdateIntroduction(introduction, () =>
            {
                var languageVo = new LanguageVo(introduction);
                if(introduction.Length==0)
                {
                     languageVo=I18nCfg.GetI18n("txt_guild_notice");
                }
                AppFacade.Instance.SendNotification("view_guild_notice_update", languageVo);
                Hide();
            });
        }
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        BindWidgets();
    }

    void BindWidgets()
    {
        m_inputField = GoHelper.Get<InputField>(transform, "InputField");
        var btnLeft = GoHelper.Get<Button>(transform, "btn_left");
        var btnRight = GoHelper.Get<Button>(transform, "btn_right");

        btnLeft.onClick.AddListener(OnClickCancel);
        btnRight.onClick.AddListener(OnClickSure);
    }

    public override void Active()
    {
        base.Active();
    }

    public override void Refresh()
    {
        base.Refresh();
    }

    public override void Hide()
    {
       base.Hide();
    }

}
