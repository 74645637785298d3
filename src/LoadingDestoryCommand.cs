/*
 * Ends the loading stage by removing the mediator registered as "LoadingMediator" from the
 * application facade.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;

public class LoadingDestoryCommand : SimpleCommand, ICommand
{
    /// <summary>
    /// 加载结束，删除LoadingMediator
    /// </summary>
    /// <param name="noti"></param>
    public override void Execute(INotification noti)
    {
        AppFacade.Instance.RemoveMediator("LoadingMediator");
    }
}
