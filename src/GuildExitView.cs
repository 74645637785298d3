/*
 * Confirmation dialog for leaving the current guild, built like the dissolve dialog. It shows
 * leave_coin for the level of building 1 inside the exit warning, and on confirm it sends a leave
 * request whose callback closes the dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Engine;

public class GuildExitView : UIView
{
    private Text m_txtDesc;

    public GuildExitView() : base(UIType.Normal, UIMode.DoNothing, UICollider.Normal)
    {
        UIName = "UI_GuildExit";
        UIPath = PathUtil.GetUIPath(UIName);
    }

    private void ShowInfo()
    {
        GuildProxy guildOpt = AppFacade.Instance.RetrieveProxy(GuildProxy.NAME) as GuildProxy;
        ServCfgProxy cfgOpt = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        BuildInfo info = guildOpt.GetBuildInfo(1);
        // The level of building 1 picks the config row, and the value shown is that row's
        // leave_coin, the same lookup the dissolve dialog uses.
        BuildTotalInfoVo vo = cfgOpt.Cfg.guild.building.GetTotalInfo(info.level);

        LanguageVo text = MultLanguageUtil.Format(I18nCfg.GetI18n("txt_guild_exit_tips"), vo.leave_coin);
        UIHelper.SetText(m_txtDesc, text);
    }

    private void OnClickCancel()
    {
        Hide();
    }

    private void OnClickSure()
    {
        GuildProxy guildOpt = AppFacade.Instance.RetrieveProxy(GuildProxy.NAME) as GuildProxy;
        // No guild id is passed here, unlike SendDismiss; the dialog closes only when the leave
        // request's callback runs.
        guildOpt.SendLeave(() =>
        {
            Hide();
        });
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        BindWidgets();
    }

    private void BindWidgets()
    {
        Button btn_yes = GoHelper.Get<Button>(transform, "btn_right");
        Button btn_no = GoHelper.Get<Button>(transform, "btn_left");
        m_txtDesc = GoHelper.Get<Text>(transform, "txt_exit_explan");

        btn_yes.onClick.AddListener(OnClickSure);
        btn_no.onClick.AddListener(OnClickCancel);
    }

    public override void Active()
    {
        base.Active();

        ShowInfo();
    }

    public override void Refresh()
    {
        base.Refresh();
    }

    /// <summary>
    /// Closes immediately, without the popup fade the create dialog uses.
    /// </summary>
    public override void Hide()
    {
        base.Hide();
    }
}
