/*
 * Runs the loading step of startup. It stamps the current server time as the last login time,
 * registers one newly constructed instance of each data proxy with the application facade, and
 * then registers the mediators for the loading view and the currency display. Proxies are
 * registered before either mediator, so a mediator that looks proxies up while it is being
 * registered can find them. Each run builds new proxy objects rather than reusing existing ones.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;

public class LoadingCommand : SimpleCommand, ICommand
{
    /// <summary>
    /// 初始化所有的proxy
    /// </summary>
    /// <param name="noti"></param>
    public override void Execute(INotification noti)
    {
        // Records the time from the server clock, not the local device clock, before any proxy is
        // created.
        SettingUtil.SetLastLoginTime(TJTimeMgr.Instance.GetServerTime());
        AppFacade.Instance.RegisterProxy(new ServCfgProxy());
        AppFacade.Instance.RegisterProxy(new UserProxy());
        AppFacade.Instance.RegisterProxy(new ChatProxy());
        AppFacade.Instance.RegisterProxy(new MailProxy());
        AppFacade.Instance.RegisterProxy(new ItemProxy());
        AppFacade.Instance.RegisterProxy(new FriendProxy());
        AppFacade.Instance.RegisterProxy(new EnemyProxy());
        AppFacade.Instance.RegisterProxy(new BlackProxy());
        AppFacade.Instance.RegisterProxy(new SelectZoneProxy());
        AppFacade.Instance.RegisterProxy(new DonateProxy());
        AppFacade.Instance.RegisterProxy(new DailyBuffProxy());
        AppFacade.Instance.RegisterProxy(new TaskProxy());
        AppFacade.Instance.RegisterProxy(new AchievementProxy());
        AppFacade.Instance.RegisterProxy(new SignInProxy());
        AppFacade.Instance.RegisterProxy(new GuildProxy());
        AppFacade.Instance.RegisterProxy(new BoonProxy());
        AppFacade.Instance.RegisterProxy(new LobbyProxy());
        AppFacade.Instance.RegisterProxy(new LoadingProxy());
        AppFacade.Instance.RegisterProxy(new SettingProxy());
        AppFacade.Instance.RegisterProxy(new StoreProxy());
        AppFacade.Instance.RegisterProxy(new VipProxy());
        AppFacade.Instance.RegisterProxy(new ThemeProxy());
        AppFacade.Instance.RegisterProxy(new NotificationProxy());
        AppFacade.Instance.RegisterProxy(new CommonTableProxy());
        AppFacade.Instance.RegisterProxy(new ClassicTableProxy());
        AppFacade.Instance.RegisterProxy(new PersonalTableProxy());
        AppFacade.Instance.RegisterProxy(new WorkProxy());
        AppFacade.Instance.RegisterProxy(new SkillProxy());
        AppFacade.Instance.RegisterProxy(new TreasureProxy());
        AppFacade.Instance.RegisterProxy(new RoleProxy());
        AppFacade.Instance.RegisterProxy(new CupProxy());
        AppFacade.Instance.RegisterProxy(new MarqueeProxy());
        AppFacade.Instance.RegisterProxy(new SevenLoginProxy());
        AppFacade.Instance.RegisterProxy(new MidautumnProxy());
        AppFacade.Instance.RegisterProxy(new GuideProxy());
        AppFacade.Instance.RegisterProxy(new GuildTaskProxy());
        AppFacade.Instance.RegisterProxy(new RoomHistoryProxy());
        AppFacade.Instance.RegisterProxy(new CompoundProxy());
        AppFacade.Instance.RegisterProxy(new LimitActivityProxy());
        // The notification body is expected to carry the LoadingView. The as-cast yields null for
        // any other body, and the mediator is then built with a null view.
        LoadingView view = noti.Body as LoadingView;
        AppFacade.Instance.RegisterMediator(new LoadingMediator(view));
        AppFacade.Instance.RegisterMediator(new CurrencyMediator());

    }
}
