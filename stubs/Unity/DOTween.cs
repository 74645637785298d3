// Stand-in for DOTween (DG.Tweening): tweens and sequences advanced by the engine stand-in's frame
// loop. A tween moves its value over its duration with its ease, loops, then applies its end
// value and fires OnComplete; a sequence runs its tweens and callbacks in time
// order. A tween whose target was destroyed is killed silently.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum LoopType
	{
		Restart = 0,
		Yoyo = 1
	}

	public enum Ease
	{
		Unset = 0,
		Linear = 1,
		InQuad = 5,
		OutQuad = 6,
		InOutQuad = 7,
		InCubic = 8,
		OutCubic = 9,
		InOutCubic = 10,
		InQuint = 14,
		OutQuint = 15,
		InOutQuint = 16
	}

	public abstract class Tween
	{
		internal int m_loops = 1;
		internal LoopType m_loopType;
		internal object m_target;
		internal bool m_active = true;
		internal bool m_completed;
		internal TweenCallback m_onComplete;
		internal TweenCallback m_onUpdate;
		float m_elapsed;
		int m_loopIndex;

		// One loop's length.
		internal abstract float Duration { get; }

		// Applies the state at a position within one loop.
		internal abstract void Render(float position);

		// Called when a new loop starts and when an enclosing sequence restarts.
		internal virtual void Rewind()
		{
		}

		internal float FullDuration
		{
			get { return m_loops < 0 ? Duration : Duration * m_loops; }
		}

		internal static void Fire(TweenCallback callback)
		{
			if (callback == null)
			{
				return;
			}
			try
			{
				callback();
			}
			catch (Exception e)
			{
				UnityEngine.Debug.LogException(e);
			}
		}

		internal void Advance(float dt)
		{
			m_elapsed += dt;
			Goto(m_elapsed);
		}

		// Brings the tween to a time from its start, firing what it passes.
		internal void Goto(float elapsed)
		{
			if (m_completed)
			{
				return;
			}
			float d = Duration;
			bool infinite = m_loops < 0;
			int loops = infinite ? int.MaxValue : Math.Max(1, m_loops);
			int loop = d > 0f ? (int)Math.Floor(elapsed / d) : (infinite ? 0 : loops);
			while (m_loopIndex < loop && m_loopIndex < loops)
			{
				Render(Mirror(m_loopIndex, d));
				m_loopIndex++;
				if (m_loopIndex < loops)
				{
					Rewind();
				}
			}
			if (m_loopIndex >= loops)
			{
				Fire(m_onUpdate);
				m_completed = true;
				Fire(m_onComplete);
				return;
			}
			Render(Mirror(m_loopIndex, d > 0f ? elapsed - loop * d : 0f));
			Fire(m_onUpdate);
		}

		float Mirror(int loop, float position)
		{
			return m_loopType == LoopType.Yoyo && loop % 2 == 1 ? Duration - position : position;
		}

		// Back to the start, for a sequence that restarts.
		internal void Restart()
		{
			m_elapsed = 0f;
			m_loopIndex = 0;
			m_completed = false;
			Rewind();
		}

		internal void Kill(bool complete)
		{
			if (!m_active)
			{
				return;
			}
			if (complete && m_loops >= 0)
			{
				Goto(FullDuration);
			}
			m_active = false;
		}
	}

	public class Tweener : Tween
	{
		readonly Func<Vector3> m_getter;
		readonly Action<Vector3> m_setter;
		readonly float m_duration;
		Vector3 m_end;
		Vector3 m_start;
		bool m_started;
		internal bool m_relative;
		internal Ease m_ease = Ease.OutQuad;

		internal Tweener(object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 end, float duration)
		{
			m_target = target;
			m_getter = getter;
			m_setter = setter;
			m_end = end;
			m_duration = duration;
			DOTween.Add(this);
		}

		internal override float Duration
		{
			get { return m_duration; }
		}

		// The start value is taken when the tween first plays, as DOTween does.
		internal override void Render(float position)
		{
			if (!m_started)
			{
				m_started = true;
				m_start = m_getter();
				if (m_relative)
				{
					m_end = m_start + m_end;
				}
			}
			float t = m_duration > 0f ? Mathf.Clamp01(position / m_duration) : 1f;
			m_setter(Vector3.LerpUnclamped(m_start, m_end, Evaluate(m_ease, t)));
		}

		internal override void Rewind()
		{
			if (m_started)
			{
				m_setter(m_start);
			}
		}

		static float Evaluate(Ease ease, float t)
		{
			switch (ease)
			{
				case Ease.Linear:
					return t;
				case Ease.InQuad:
					return t * t;
				case Ease.InOutQuad:
					return t < 0.5f ? 2f * t * t : 1f - (float)Math.Pow(-2f * t + 2f, 2) / 2f;
				case Ease.InCubic:
					return t * t * t;
				case Ease.OutCubic:
					return 1f - (float)Math.Pow(1f - t, 3);
				case Ease.InOutCubic:
					return t < 0.5f ? 4f * t * t * t : 1f - (float)Math.Pow(-2f * t + 2f, 3) / 2f;
				case Ease.InQuint:
					return (float)Math.Pow(t, 5);
				case Ease.OutQuint:
					return 1f - (float)Math.Pow(1f - t, 5);
				case Ease.InOutQuint:
					return t < 0.5f ? 16f * (float)Math.Pow(t, 5) : 1f - (float)Math.Pow(-2f * t + 2f, 5) / 2f;
				default:
					return t * (2f - t);
			}
		}
	}

	public sealed class Sequence : Tween
	{
		sealed class Item
		{
			public float at;
			public Tween tween;
			public TweenCallback callback;
			public bool fired;
		}

		readonly List<Item> m_items = new List<Item>();
		float m_duration;

		internal Sequence()
		{
			DOTween.Add(this);
		}

		internal override float Duration
		{
			get { return m_duration; }
		}

		internal void Insert(float at, Tween tween)
		{
			DOTween.Remove(tween);
			m_items.Add(new Item { at = at, tween = tween });
			m_duration = Math.Max(m_duration, at + tween.FullDuration);
		}

		internal void InsertCallback(float at, TweenCallback callback)
		{
			m_items.Add(new Item { at = at, callback = callback });
			m_duration = Math.Max(m_duration, at);
		}

		internal void Prepend(float interval)
		{
			foreach (Item item in m_items)
			{
				item.at += interval;
			}
			m_duration += interval;
		}

		internal void Extend(float interval)
		{
			m_duration += interval;
		}

		internal override void Render(float position)
		{
			foreach (Item item in m_items.ToArray())
			{
				if (item.tween != null && position >= item.at)
				{
					item.tween.Goto(Math.Min(position - item.at, item.tween.FullDuration));
				}
			}
			List<Item> due = m_items.FindAll(i => i.callback != null && !i.fired && position >= i.at);
			due.Sort((a, b) => a.at.CompareTo(b.at));
			foreach (Item item in due)
			{
				item.fired = true;
				Fire(item.callback);
			}
		}

		internal override void Rewind()
		{
			for (int i = m_items.Count - 1; i >= 0; i--)
			{
				m_items[i].fired = false;
				if (m_items[i].tween != null)
				{
					m_items[i].tween.Restart();
				}
			}
		}
	}

	public static class DOTween
	{
		static readonly List<Tween> s_tweens = new List<Tween>();

		public static Sequence Sequence()
		{
			return new Sequence();
		}

		internal static void Add(Tween t)
		{
			s_tweens.Add(t);
		}

		internal static void Remove(Tween t)
		{
			s_tweens.Remove(t);
		}

		// Run by the frame loop once a frame.
		internal static void Update(float deltaTime)
		{
			foreach (Tween t in s_tweens.ToArray())
			{
				if (!t.m_active)
				{
					continue;
				}
				UnityEngine.Object target = t.m_target as UnityEngine.Object;
				if (!ReferenceEquals(target, null) && target == null)
				{
					t.m_active = false;
					continue;
				}
				t.Advance(deltaTime);
				if (t.m_completed)
				{
					t.m_active = false;
				}
			}
			s_tweens.RemoveAll(t => !t.m_active);
		}

		internal static int Kill(object targetOrId, bool complete)
		{
			int count = 0;
			foreach (Tween t in s_tweens.ToArray())
			{
				if (t.m_active && ReferenceEquals(t.m_target, targetOrId))
				{
					t.Kill(complete);
					count++;
				}
			}
			return count;
		}

		internal static void KillAll()
		{
			s_tweens.Clear();
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetLoops<T>(this T t, int loops) where T : Tween
		{
			t.m_loops = loops;
			return t;
		}

		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
		{
			t.m_loops = loops;
			t.m_loopType = loopType;
			return t;
		}

		public static T SetEase<T>(this T t, Ease ease) where T : Tweener
		{
			t.m_ease = ease;
			return t;
		}

		public static T SetRelative<T>(this T t) where T : Tweener
		{
			t.m_relative = true;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.m_onComplete = action;
			return t;
		}

		public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
		{
			t.m_onUpdate = action;
			return t;
		}

		public static Sequence Append(this Sequence s, Tween t)
		{
			s.Insert(s.Duration, t);
			return s;
		}

		public static Sequence AppendInterval(this Sequence s, float interval)
		{
			s.Extend(interval);
			return s;
		}

		public static Sequence PrependInterval(this Sequence s, float interval)
		{
			s.Prepend(interval);
			return s;
		}

		public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
		{
			s.InsertCallback(s.Duration, callback);
			return s;
		}

		public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback)
		{
			s.InsertCallback(atPosition, callback);
			return s;
		}
	}

	public static class TweenExtensions
	{
		public static void Kill(this Tween t, bool complete = false)
		{
			t.Kill(complete);
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return new Tweener(target, () => target.localScale, v => target.localScale = v, endValue, duration);
		}

		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
		}

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			// snapping is ignored in this stub; DOTween rounds the moved value to whole numbers
			// when it is true.
			return new Tweener(target, () => target.localPosition, v => target.localPosition = new Vector3(target.localPosition.x, v.y, target.localPosition.z), new Vector3(0f, endValue, 0f), duration);
		}

		public static int DOKill(this Component target, bool complete = false)
		{
			return DOTween.Kill(target, complete);
		}
	}
}
