// Stand-in for PureMVC's interfaces: a small working replacement, called members only.
using System.Collections.Generic;

namespace PureMVC.Interfaces
{
	public interface INotification
	{
		string Name { get; }
		object Body { get; set; }
		string Type { get; set; }
	}

	public interface INotifier
	{
		void SendNotification(string notificationName, object body = null, string type = null);
	}

	public interface ICommand : INotifier
	{
		void Execute(INotification notification);
	}

	public interface IMediator : INotifier
	{
		string MediatorName { get; }
		object ViewComponent { get; set; }
		IList<string> ListNotificationInterests();
		void HandleNotification(INotification notification);
		void OnRegister();
		void OnRemove();
	}

	public interface IProxy : INotifier
	{
		string ProxyName { get; }
		object Data { get; set; }
		void OnRegister();
		void OnRemove();
	}
}
