/// <summary>
/// Four commands, one open and one close per popup. The open commands build and register a mediator
/// around the view passed as the notification body, and the close commands remove it by its NAME
/// constant. The views' constructors map notification names to these types, and their Awake methods
/// send the open ones.
/// </summary>
public class BankruptcyAidCommand : SimpleCommand, ICommand
{
    public BankruptcyAidCommand()
    {
    }

    public override void Execute(INotification noti)
    {
        UnityEngine.Debug.Log("Command----->BankruptcyAidCommand.Execute()");

        // The as cast yields null if the body is not a BankruptcyAidView.
        BankruptcyAidView view = noti.Body as BankruptcyAidView;
        AppFacade.Instance.RegisterMediator(new BankruptcyAidMediator(view));
    }
}

public class BankruptcyAidCloseCommand : SimpleCommand, ICommand
{
    public BankruptcyAidCloseCommand()
    {
    }

    public override void Execute(INotification noti)
    {
        UnityEngine.Debug.Log("Command----->BankruptcyAidCloseCommand.Execute()");

        AppFacade.Instance.RemoveMediator(BankruptcyAidMediator.NAME);
    }
}


public class BankruptcyCommand : SimpleCommand, ICommand
{
	public BankruptcyCommand()
	{
	}

	public override void Execute(INotification noti)
	{
		UnityEngine.Debug.Log("Command----->BankruptcyCommand.Execute()");

		BankruptcyView view = noti.Body as BankruptcyView;
		AppFacade.Instance.RegisterMediator(new BankruptcyMediator(view));
	}
}

public class BankruptcyCloseCommand : SimpleCommand, ICommand
{
	public BankruptcyCloseCommand()
	{
	}

	public override void Execute(INotification noti)
	{
		UnityEngine.Debug.Log("Command----->BankruptcyCloseCommand.Execute()");

		AppFacade.Instance.RemoveMediator(BankruptcyMediator.NAME);
	}
}
