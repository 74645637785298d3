/*
 * Command that registers a new PersonalTableMediator around the notification body; a body that is
 * not a PersonalTableView leaves the mediator with a null view.
 */
using  UnityEngine;

using PureMVC.Patterns;
using PureMVC.Interfaces;

public class PersonalTableViewCommand : SimpleCommand, ICommand
{
    public PersonalTableViewCommand()
    {
    }


    public override void Execute(INotification noti)
    {
        Debug.Log("Command----->PersonalTableViewCommand.Execute()");
        var personalView = noti.Body as PersonalTableView;
        AppFacade.Instance.RegisterMediator(new PersonalTableMediator(personalView));
    }
}
