/*
 * Wraps the SettingView sent as the notification body in a new SettingMediator and registers it.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;

public class SettingViewCommand : SimpleCommand
{
  public override void Execute(INotification noti)
  {
    SettingView view = noti.Body as SettingView;
    AppFacade.Instance.RegisterMediator(new SettingMediator(view));
  }
}
