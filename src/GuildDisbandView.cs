/*
 * Confirmation dialog for dissolving the player's guild. Each activation reads the level of
 * building 1 from GuildProxy, looks up that level's leave_coin in the guild building config and
 * formats it into the warning text. Confirming sends a dismiss request for the current Gid and
 * closes the dialog only from that request's callback; cancelling closes it at once.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Engine;

public class GuildDisbandView : UIView
{
    private Text m_txtDesc;

    public GuildDisbandView() : base(UIType.Normal, UIMode.DoNothing, UICollider.Normal)
    {
        UIName = "UI_GuildDisband";
        UIPath = PathUtil.GetUIPath(UIName);
    }

    private void ShowInfo()
    {
        GuildProxy guildOpt = AppFacade.Instance.RetrieveProxy(GuildProxy.NAME) as GuildProxy;
        ServCfgProxy cfgOpt = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        // The level of building 1 selects which config row supplies leave_coin.
        BuildInfo info = guildOpt.GetBuildInfo(1);
        BuildTotalInfoVo vo = cfgOpt.Cfg.guild.building.GetTotalInfo(info.level);

        LanguageVo text = MultLanguageUtil.Format(I18nCfg.GetI18n("txt_guild_dissolve_tips"), vo.leave_coin);
        UIHelper.SetText(m_txtDesc, text);
    }

    private void OnClickCancel()
    {
        Hide();
    }

    private void OnClickSure()
    {
        GuildProxy guildOpt = AppFacade.Instance.RetrieveProxy(GuildProxy.NAME) as GuildProxy;
        // Hide is deferred to the callback, so the dialog remains open if the request does not
        // call back.
        guildOpt.SendDismiss(guildOpt.Gid, () =>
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
    /// Unlike the create dialog, hiding here has no fade animation.
    /// </summary>
    public override void Hide()
    {
        base.Hide();
    }
}
