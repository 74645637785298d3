/*
 * Popup dialog for creating a guild. On activation it animates the content node in and shows the
 * gem cost read from the server config. On confirm it checks the player's gems and the entered
 * name, then asks GuildProxy to create the guild. The dialog closes only through Hide, which fades
 * the content node out and then runs the base hide; Hide is reached from the cancel button or from
 * the create request's callback.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Engine;

public class GuildCreateView : UIView
{
    private InputField m_txtNameInput;
    private Text m_txtCost;

    /// <summary>
    /// Registers the view under UI_GuildCreate and resolves its load path from that same name, so
    /// the two must stay in step.
    /// </summary>
    public GuildCreateView() : base(UIType.Normal, UIMode.DoNothing, UICollider.Normal)
    {
        UIName = "UI_GuildCreate";
        UIPath = PathUtil.GetUIPath(UIName);
    }

    private void ShowInfo()
    {
        ServCfgProxy cfgOpt = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        // The cost shown here is the same config value that OnClickCreate compares against the
        // player's gems.
        UIHelper.SetText(m_txtCost, cfgOpt.Cfg.guild.cost_gem.ToString());
    }

    private void OnClickCancel()
    {
        Hide();
    }

    private void OnClickCreate()
    {
        string name = m_txtNameInput.text;
        float delay = 150;
        GuildProxy guildOpt = AppFacade.Instance.RetrieveProxy(GuildProxy.NAME) as GuildProxy;
        ServCfgProxy cfgOpt = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        UserProxy userOpt = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        // The gem check runs before any name check, so a player short of gems gets that tip even
        // with an empty name; equal gems and cost pass.
        if (cfgOpt.Cfg.guild.cost_gem > userOpt.UserInfo.gem)
        {
            TipsNoticeView.Instance.ShowTipsRed(I18nCfg.GetI18nWithLang("txt_tips_gem_not_enough"), delay);
            return;
        }
        if (Engine.StringHelper.GetLength(name) == 0)
        {
            TipsNoticeView.Instance.ShowTipsRed(I18nCfg.GetI18nWithLang("txt_guild_name_empty"), delay);
        }
        else if (Engine.StringHelper.GetLength(name) <= 12)
        {
            // The callback shows the name captured at click time and closes the dialog, so nothing
            // closes if the request never calls back.
            guildOpt.SendCreate(name, () =>
            {
                string txt = string.Format(I18nCfg.GetI18nWithLang("txt_guild_create_succeed"), name);
                TipsNoticeView.Instance.ShowTipsGreen(txt);
                Hide();
            });
        }
        else
        {
            TipsNoticeView.Instance.ShowTipsRed(string.Format(I18nCfg.GetI18nWithLang("txt_guild_name_length"), 12), delay);
        }
    }

    private void OnTextValueChanged(string str)
    {
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        BindWidgets();
    }

    private void BindWidgets()
    {
        Button btn_close = GoHelper.Get<Button>(transform, "btn_left");
        Button btn_create = GoHelper.Get<Button>(transform, "btn_right");
        m_txtCost = GoHelper.Get<Text>(transform, "txt_gem_num");
        m_txtNameInput = GoHelper.Get<InputField>(transform, "InputField");

        btn_close.onClick.AddListener(OnClickCancel);
        btn_create.onClick.AddListener(OnClickCreate);

        m_txtNameInput.keyboardType = TouchScreenKeyboardType.Default;
        m_txtNameInput.onValueChanged.AddListener(text =>
        {
            OnTextValueChanged(text);
        });
    }

    public override void Active()
    {
        base.Active();
        // Popup animates node_content in before ShowInfo fills the cost, so the cost is refreshed
        // every time the dialog opens.
        PopupHelper.Popup(this, transform.Find("node_content"));
        ShowInfo();
    }

    public override void Refresh()
    {
        base.Refresh();
    }

    public override void Hide()
    {
        // base.Hide runs only inside the callback handed to Fade, so the view stays active until
        // PopupHelper invokes it.
        PopupHelper.Fade(this, transform.Find("node_content"), () =>
        {
            base.Hide();
        });
    }
}
