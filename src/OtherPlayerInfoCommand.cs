/*
 * Registers an OtherPlayerInfoMediator for the view carried in the notice body, tying that profile
 * window to its notices.
 */
using UnityEngine;

public class OtherPlayerInfoCommand : SimpleCommand, ICommand
{
    public OtherPlayerInfoCommand() { }
    public override void Execute(INotification noti)
    {
        OtherPlayerInfoView view = noti.Body as OtherPlayerInfoView;
        AppFacade.Instance.RegisterMediator(new OtherPlayerInfoMediator(view));
    }
}
