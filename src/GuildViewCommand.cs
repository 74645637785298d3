/*
 * When executed, wraps the notification's GuildView body in a new GuildMediator and registers that
 * mediator with the application facade.
 */
using UnityEngine;

public class GuildViewCommand : SimpleCommand, ICommand
{
    public override void Execute(INotification noti)
    {
        Debug.Log("Command----->GuildViewCommand.Execute()");
        GuildView guildView = noti.Body as GuildView;
        GuildMediator guildMediator = new GuildMediator(guildView);
        AppFacade.Instance.RegisterMediator(guildMediator);
    }

}
