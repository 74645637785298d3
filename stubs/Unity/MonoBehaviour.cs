// Stand-in for the Unity engine: MonoBehaviour with Unity's lifecycle (Awake inside AddComponent
// or on first activation, OnEnable/OnDisable with the active state, Start before the first Update,
// Update, LateUpdate, OnDestroy), coroutines and Invoke. The script's messages are found by name,
// as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken;
		internal bool m_started;
		bool m_onEnableCalled;

		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		static readonly string[] MessageNames = { "Awake", "OnEnable", "Start", "Update", "LateUpdate", "OnDisable", "OnDestroy" };

		static Dictionary<string, MethodInfo> MessagesOf(Type type)
		{
			Dictionary<string, MethodInfo> found;
			if (s_messages.TryGetValue(type, out found))
			{
				return found;
			}
			found = new Dictionary<string, MethodInfo>();
			foreach (string n in MessageNames)
			{
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					MethodInfo m = t.GetMethod(n, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
					if (m != null)
					{
						found[n] = m;
						break;
					}
				}
			}
			s_messages[type] = found;
			return found;
		}

		internal bool TryGetMessage(string n, out MethodInfo m)
		{
			return MessagesOf(GetType()).TryGetValue(n, out m);
		}

		internal void Send(string n)
		{
			MethodInfo m;
			if (TryGetMessage(n, out m))
			{
				Send(m);
			}
		}

		// Runs one message; an exception is logged, as Unity does, and the frame goes on.
		internal void Send(MethodInfo m)
		{
			try
			{
				IEnumerator routine = m.Invoke(this, null) as IEnumerator;
				if (routine != null)
				{
					StartCoroutine(routine);
				}
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
		}

		internal override void OnAttached()
		{
			FrameLoop.Register(this);
		}

		internal override void OnActivated()
		{
			if (!m_awoken)
			{
				m_awoken = true;
				Send("Awake");
				if (!Exists || !m_gameObject.activeInHierarchy)
				{
					return;
				}
			}
			if (enabled)
			{
				SendEnabled(true);
			}
		}

		internal override void OnDeactivated()
		{
			FrameLoop.StopCoroutines(this);
			SendEnabled(false);
		}

		internal override void OnEnabledChanged()
		{
			if (m_gameObject == null || !m_gameObject.activeInHierarchy || !m_awoken)
			{
				return;
			}
			SendEnabled(enabled);
		}

		// OnEnable and OnDisable alternate, OnEnable first: a call that would repeat the last one sends nothing.
		void SendEnabled(bool on)
		{
			if (m_onEnableCalled != on)
			{
				m_onEnableCalled = on;
				Send(on ? "OnEnable" : "OnDisable");
			}
		}

		internal override void OnDestroyed()
		{
			SendEnabled(false);
			FrameLoop.StopCoroutines(this);
			FrameLoop.CancelInvokes(this, null);
			if (m_awoken)
			{
				Send("OnDestroy");
			}
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null)
			{
				throw new NullReferenceException("routine is null");
			}
			if (!Exists || m_gameObject == null || !m_gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive");
				return null;
			}
			return FrameLoop.StartCoroutine(this, routine);
		}

		public void StopCoroutine(Coroutine routine)
		{
			FrameLoop.StopCoroutine(this, routine, null);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			FrameLoop.StopCoroutine(this, null, routine);
		}

		public void Invoke(string methodName, float time)
		{
			FrameLoop.AddInvoke(this, methodName, time);
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_owner;
		internal readonly IEnumerator m_routine;
		internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal object m_waitingOn;
		internal int m_frame;
		internal float m_resumeAt;
		internal bool m_done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			m_owner = owner;
			m_routine = routine;
			m_stack.Push(routine);
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_seconds;

		public WaitForSeconds(float seconds)
		{
			m_seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current
		{
			get { return null; }
		}

		public bool MoveNext()
		{
			return keepWaiting;
		}

		public virtual void Reset()
		{
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		/// <summary>
		/// Always true here, unlike Unity, where isDone turns true only once the operation has
		/// finished.
		/// </summary>
		public bool isDone
		{
			get { return true; }
		}
	}
}
