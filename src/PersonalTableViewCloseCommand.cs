/*
 * Command that removes PersonalTableMediator by name after logging, ignoring the notification
 * body; it undoes PersonalTableViewCommand.
 */
using  UnityEngine;

using PureMVC.Patterns;
using PureMVC.Interfaces;

public class PersonalTableViewCloseCommand : SimpleCommand, ICommand
{
    public PersonalTableViewCloseCommand()
    {
    }


    public override void Execute(INotification noti)
    {
        Debug.Log("Command----->PersonalTableViewCloseCommand.Execute()");
        AppFacade.Instance.RemoveMediator(PersonalTableMediator.NAME);
    }
}
