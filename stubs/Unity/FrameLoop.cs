// Stand-in for the Unity engine's player loop (FrameLoop is the stand-in's own entry, driven by
// the Player and by tests), with Time and SceneManager. One Step is one frame: Start, Update,
// Invoke, coroutines, DOTween, LateUpdate, end-of-frame coroutines, then the destroys of the frame.
// Everything runs on the thread that calls Step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class FrameLoop
	{
		sealed class InvokeEntry
		{
			public MonoBehaviour owner;
			public string method;
			public float at;
		}

		static readonly List<GameObject> s_objects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
		static readonly List<KeyValuePair<Object, float>> s_delayedDestroys = new List<KeyValuePair<Object, float>>();
		static readonly List<Object> s_destroys = new List<Object>();

		// Set by Application.Quit; the host ends its loop when it sees it.
		public static bool QuitRequested { get; internal set; }

		public static void Step(float deltaTime)
		{
			Time.Advance(deltaTime);
			// One snapshot serves Start, Update and LateUpdate: a behaviour registered later in the
			// frame is appended after it and is not started before the next frame, so neither
			// Update nor LateUpdate would send to it.
			MonoBehaviour[] behaviours = s_behaviours.ToArray();
			foreach (MonoBehaviour b in behaviours)
			{
				if (b.Exists && !b.m_started && b.m_awoken && b.isActiveAndEnabled)
				{
					b.m_started = true;
					b.Send("Start");
				}
			}
			SendToStarted(behaviours, "Update");
			RunInvokes();
			RunCoroutines(false);
			DG.Tweening.DOTween.Update(Time.deltaTime);
			SendToStarted(behaviours, "LateUpdate");
			RunCoroutines(true);
			for (int i = s_delayedDestroys.Count - 1; i >= 0; i--)
			{
				if (s_delayedDestroys[i].Value <= Time.time)
				{
					s_destroys.Add(s_delayedDestroys[i].Key);
					s_delayedDestroys.RemoveAt(i);
				}
			}
			while (s_destroys.Count > 0)
			{
				Object[] due = s_destroys.ToArray();
				s_destroys.Clear();
				foreach (Object o in due)
				{
					DestroyNow(o);
				}
			}
			s_objects.RemoveAll(go => go.m_destroyed);
			s_behaviours.RemoveAll(b => b.m_destroyed);
			Input.EndFrame();
		}

		// Destroys every object, kills tweens, resets time; with dataPath, points
		// Application.persistentDataPath and the PlayerPrefs file there.
		public static void Reset(string dataPath = null)
		{
			foreach (GameObject go in AllObjects())
			{
				if (go.transform.m_parent == null)
				{
					DestroyNow(go);
				}
			}
			s_objects.Clear();
			s_behaviours.Clear();
			s_coroutines.Clear();
			s_invokes.Clear();
			s_delayedDestroys.Clear();
			s_destroys.Clear();
			QuitRequested = false;
			DG.Tweening.DOTween.KillAll();
			Time.Reset();
			Input.EndFrame();
			Resources.ClearCache();
			if (dataPath != null)
			{
				Application.SetPersistentDataPath(dataPath);
			}
		}

		static void SendToStarted(MonoBehaviour[] behaviours, string message)
		{
			MethodInfo m;
			foreach (MonoBehaviour b in behaviours)
			{
				if (b.Exists && b.m_started && b.TryGetMessage(message, out m) && b.isActiveAndEnabled)
				{
					b.Send(m);
				}
			}
		}

		internal static void Register(GameObject go)
		{
			s_objects.Add(go);
		}

		internal static void Register(MonoBehaviour b)
		{
			if (!b.m_gameObject.m_asset)
			{
				s_behaviours.Add(b);
			}
		}

		internal static IEnumerable<GameObject> AllObjects()
		{
			foreach (GameObject go in s_objects.ToArray())
			{
				if (!go.m_destroyed)
				{
					yield return go;
				}
			}
		}

		internal static void ScheduleDestroy(Object obj, float t)
		{
			if (t > 0f)
			{
				s_delayedDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
			}
			else if (!s_destroys.Contains(obj))
			{
				s_destroys.Add(obj);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_destroyed)
			{
				return;
			}
			GameObject go = obj as GameObject;
			Component c = obj as Component;
			if (go != null)
			{
				bool wasActive = go.activeInHierarchy;
				go.m_destroying = true;
				if (wasActive)
				{
					go.Propagate(false);
				}
				DestroyTree(go);
				if (go.transform.m_parent != null)
				{
					go.transform.m_parent.m_children.RemoveAll(t => ReferenceEquals(t, go.transform));
				}
			}
			else if (c is Transform)
			{
				Debug.LogError("Destroying the transform component is not allowed; destroy the GameObject instead.");
			}
			else if (c != null)
			{
				c.OnDestroyed();
				c.m_destroyed = true;
				c.gameObject.RemoveComponent(c);
			}
			else
			{
				obj.m_destroyed = true;
			}
		}

		static void DestroyTree(GameObject go)
		{
			go.m_destroying = true;
			foreach (Component c in go.m_components.ToArray())
			{
				c.OnDestroyed();
				c.m_destroyed = true;
			}
			foreach (Transform child in go.transform.m_children.ToArray())
			{
				DestroyTree(child.gameObject);
			}
			go.m_destroyed = true;
		}

		// Coroutines: a stack of enumerators, so a yielded IEnumerator (a CustomYieldInstruction
		// among them) runs nested and the outer one resumes when it ends.
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine(owner, routine);
			s_coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			while (!co.m_done)
			{
				if (co.m_stack.Count == 0)
				{
					Finish(co);
					return;
				}
				IEnumerator top = co.m_stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					Finish(co);
					return;
				}
				if (!more)
				{
					co.m_stack.Pop();
					continue;
				}
				object yielded = top.Current;
				IEnumerator nested = yielded as IEnumerator;
				if (nested != null)
				{
					co.m_stack.Push(nested);
					continue;
				}
				co.m_waitingOn = yielded;
				co.m_frame = Time.frameCount;
				WaitForSeconds wait = yielded as WaitForSeconds;
				if (wait != null)
				{
					co.m_resumeAt = Time.time + wait.m_seconds;
				}
				return;
			}
		}

		static void Finish(Coroutine co)
		{
			co.m_done = true;
			s_coroutines.Remove(co);
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in s_coroutines.ToArray())
			{
				if (co.m_done)
				{
					continue;
				}
				object w = co.m_waitingOn;
				bool ready;
				if (w is WaitForEndOfFrame)
				{
					ready = endOfFrame;
				}
				else if (endOfFrame || co.m_frame >= Time.frameCount)
				{
					ready = false;
				}
				else if (w is WaitForSeconds)
				{
					ready = Time.time >= co.m_resumeAt;
				}
				else if (w is Coroutine)
				{
					ready = ((Coroutine)w).m_done;
				}
				else if (w is AsyncOperation)
				{
					ready = ((AsyncOperation)w).isDone;
				}
				else
				{
					ready = true;
				}
				if (ready)
				{
					Advance(co);
				}
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in s_coroutines.ToArray())
			{
				if (co.m_owner == owner)
				{
					Finish(co);
				}
			}
		}

		internal static void StopCoroutine(MonoBehaviour owner, Coroutine routine, IEnumerator enumerator)
		{
			foreach (Coroutine co in s_coroutines.ToArray())
			{
				if (co.m_owner == owner && (co == routine || (enumerator != null && co.m_routine == enumerator)))
				{
					Finish(co);
				}
			}
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time)
		{
			s_invokes.Add(new InvokeEntry { owner = owner, method = method, at = Time.time + time });
		}

		internal static void CancelInvokes(MonoBehaviour owner, string method)
		{
			s_invokes.RemoveAll(e => e.owner == owner && (method == null || e.method == method));
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry e in s_invokes.ToArray())
			{
				if (!s_invokes.Contains(e) || e.at > Time.time)
				{
					continue;
				}
				s_invokes.Remove(e);
				if (!e.owner.Exists)
				{
					continue;
				}
				MethodInfo m = e.owner.GetType().GetMethod(e.method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				if (m == null)
				{
					Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
					continue;
				}
				try
				{
					m.Invoke(e.owner, null);
				}
				catch (TargetInvocationException ex)
				{
					Debug.LogException(ex.InnerException ?? ex);
				}
			}
		}
	}

	public static class Time
	{
		public static float time { get; private set; }

		public static float deltaTime { get; private set; }

		public static int frameCount { get; private set; }

		internal static void Advance(float dt)
		{
			frameCount++;
			// The step is taken as given in this stub, with no cap; Unity limits deltaTime to
			// Time.maximumDeltaTime.
			deltaTime = dt;
			time += deltaTime;
		}

		internal static void Reset()
		{
			time = deltaTime = 0f;
			frameCount = 0;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	// No scenes are shipped and none is loaded; the class keeps the namespace the game's code names.
	public static class SceneManager
	{
	}
}
