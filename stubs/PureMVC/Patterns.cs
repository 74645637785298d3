// Stand-in for PureMVC's patterns (Facade, Notification, Notifier, SimpleCommand, Mediator, Proxy):
// a small working replacement, called members only.
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;

namespace PureMVC.Patterns
{
	public class Notification : INotification
	{
		public Notification(string name, object body = null, string type = null)
		{
			Name = name;
			Body = body;
			Type = type;
		}

		public string Name { get; private set; }
		public object Body { get; set; }
		public string Type { get; set; }
	}

	/// <summary>The facade: commands by notification name, mediators and proxies by their names.</summary>
	public class Facade : INotifier
	{
		readonly Dictionary<string, Type> m_commands = new Dictionary<string, Type>();
		readonly Dictionary<string, IMediator> m_mediators = new Dictionary<string, IMediator>();
		readonly Dictionary<string, List<IMediator>> m_observers = new Dictionary<string, List<IMediator>>();
		readonly Dictionary<string, IProxy> m_proxies = new Dictionary<string, IProxy>();

		/// <summary>A later registration for the same name replaces the earlier one.</summary>
		public virtual void RegisterCommand(string notificationName, Type commandType)
		{
			m_commands[notificationName] = commandType;
		}

		public virtual void RegisterMediator(IMediator mediator)
		{
			if (m_mediators.ContainsKey(mediator.MediatorName)) return;
			m_mediators[mediator.MediatorName] = mediator;
			IList<string> interests = mediator.ListNotificationInterests();
			if (interests != null)
			{
				foreach (string name in interests)
				{
					List<IMediator> list;
					if (!m_observers.TryGetValue(name, out list)) m_observers[name] = list = new List<IMediator>();
					list.Add(mediator);
				}
			}
			mediator.OnRegister();
		}

		public virtual IMediator RetrieveMediator(string mediatorName)
		{
			IMediator mediator;
			return m_mediators.TryGetValue(mediatorName, out mediator) ? mediator : null;
		}

		public virtual IMediator RemoveMediator(string mediatorName)
		{
			IMediator mediator;
			if (!m_mediators.TryGetValue(mediatorName, out mediator)) return null;
			m_mediators.Remove(mediatorName);
			foreach (List<IMediator> list in m_observers.Values) list.Remove(mediator);
			mediator.OnRemove();
			return mediator;
		}

		public virtual bool HasMediator(string mediatorName)
		{
			return m_mediators.ContainsKey(mediatorName);
		}

		public virtual void RegisterProxy(IProxy proxy)
		{
			m_proxies[proxy.ProxyName] = proxy;
			proxy.OnRegister();
		}

		public virtual IProxy RetrieveProxy(string proxyName)
		{
			IProxy proxy;
			return m_proxies.TryGetValue(proxyName, out proxy) ? proxy : null;
		}

		public virtual IProxy RemoveProxy(string proxyName)
		{
			IProxy proxy;
			if (!m_proxies.TryGetValue(proxyName, out proxy)) return null;
			m_proxies.Remove(proxyName);
			proxy.OnRemove();
			return proxy;
		}

		public virtual bool HasProxy(string proxyName)
		{
			return m_proxies.ContainsKey(proxyName);
		}

		/// <summary>Mediators that list the name hear it first, then a new instance of its command runs.</summary>
		public virtual void SendNotification(string notificationName, object body = null, string type = null)
		{
			NotifyObservers(new Notification(notificationName, body, type));
		}

		public virtual void NotifyObservers(INotification notification)
		{
			List<IMediator> list;
			if (m_observers.TryGetValue(notification.Name, out list))
			{
				foreach (IMediator mediator in list.ToArray())
				{
					// A mediator removed earlier in this pass is skipped here; PureMVC notifies
					// every observer in the copy it takes of the list.
					if (m_mediators.ContainsValue(mediator)) mediator.HandleNotification(notification);
				}
			}
			Type commandType;
			if (m_commands.TryGetValue(notification.Name, out commandType))
			{
				ICommand command = (ICommand)Activator.CreateInstance(commandType);
				command.Execute(notification);
			}
		}
	}

	public class Notifier : INotifier
	{
		/// <summary>The facade that notifications go to; the game's facade sets it when it is created.</summary>
		public static Facade Facade { get; set; }

		public virtual void SendNotification(string notificationName, object body = null, string type = null)
		{
			Facade.SendNotification(notificationName, body, type);
		}
	}

	public class SimpleCommand : Notifier, ICommand
	{
		public virtual void Execute(INotification notification)
		{
		}
	}

	public class Mediator : Notifier, IMediator
	{
		protected string m_mediatorName;
		protected object m_viewComponent;

		public Mediator(string mediatorName = null, object viewComponent = null)
		{
			// A null name stays null in this stub, unlike PureMVC, which falls back to NAME.
			m_mediatorName = mediatorName;
			m_viewComponent = viewComponent;
		}

		public virtual string MediatorName { get { return m_mediatorName; } }

		public virtual object ViewComponent
		{
			get { return m_viewComponent; }
			set { m_viewComponent = value; }
		}

		public virtual IList<string> ListNotificationInterests()
		{
			return new List<string>();
		}

		public virtual void HandleNotification(INotification notification)
		{
		}

		public virtual void OnRegister()
		{
		}

		public virtual void OnRemove()
		{
		}
	}

	public class Proxy : Notifier, IProxy
	{
		protected string m_proxyName;

		public Proxy(string proxyName = null, object data = null)
		{
			// A null name stays null here too, where PureMVC uses NAME.
			m_proxyName = proxyName;
			Data = data;
		}

		public virtual string ProxyName { get { return m_proxyName; } }

		public virtual object Data { get; set; }

		public virtual void OnRegister()
		{
		}

		public virtual void OnRemove()
		{
		}
	}
}
