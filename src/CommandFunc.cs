/*
 * Four commands open and close the card-record and play-history panels. Opening registers a
 * mediator around the view carried in the notification body, and closing removes that mediator by
 * name.
 */
using UnityEngine;

/// <summary> 记牌器 打开面板操作 </summary>
public class FuncRecordCommand : SimpleCommand
{
    public override void Execute(INotification noti)
    {
        Debug.Log("Command----->FuncRecordCommand.Execute()");
        var view = noti.Body as FunctionRecordView;
        AppFacade.Instance.RegisterMediator(new FunctionRecordMediator(view));
    }
}

public class FuncRecordCloseCommand : SimpleCommand
{
    public override void Execute(INotification noti)
    {
        Debug.Log("Command----->FuncRecordCloseCommand.Execute()");
        // Removal works by name, so this string must match the name the record mediator registers
        // under.
        AppFacade.Instance.RemoveMediator("FunctionRecordMediator");
    }
}


/// <summary> 打开历史记录 </summary>
public class FuncHistoryCommand : SimpleCommand
{
    public override void Execute(INotification noti)
    {
        Debug.Log("Command----->FuncHistoryCommand.Execute()");
        var view = noti.Body as FunctionHistoryView;
        AppFacade.Instance.RegisterMediator(new FunctionHistoryMediator(view));
    }
}

public class FuncHistoryCloseCommand : SimpleCommand
{
    public override void Execute(INotification noti)
    {
        Debug.Log("Command----->FuncHistoryCloseCommand.Execute()");
        // Uses the mediator's own NAME constant, the same name its constructor passes when it is
        // created.
        AppFacade.Instance.RemoveMediator(FunctionHistoryMediator.NAME);
    }
}
