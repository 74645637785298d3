// Stand-in for the Spine runtime (Spine, Spine.Unity): no skeleton is drawn. SkeletonGraphic
// advances its AnimationState each frame while active; a track entry lasts its animation's
// duration (a stand-in of one second when the skeleton data has no such animation), then fires
// Complete (each loop when looping) and moves on to the next queued entry.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Spine
{
	public class Animation
	{
		public Animation(string name, float duration)
		{
			Name = name;
			Duration = duration;
		}

		public string Name { get; private set; }

		public float Duration { get; set; }
	}

	public class SkeletonData
	{
		public List<Animation> Animations { get; } = new List<Animation>();

		public Animation FindAnimation(string animationName)
		{
			return Animations.Find(a => a.Name == animationName);
		}
	}

	public class Skeleton
	{
		public Skeleton(SkeletonData data)
		{
			Data = data;
		}

		public SkeletonData Data { get; private set; }
	}

	public class TrackEntry
	{
		internal float m_delay;
		internal int m_completions;

		public Animation Animation { get; internal set; }

		public int TrackIndex { get; internal set; }

		public bool Loop { get; set; }

		public float TrackTime { get; set; }

		public TrackEntry Next { get; internal set; }

		public event AnimationState.TrackEntryDelegate Complete;

		internal void FireComplete()
		{
			Complete?.Invoke(this);
		}
	}

	public class AnimationState
	{
		public delegate void TrackEntryDelegate(TrackEntry trackEntry);

		const float StandInDuration = 1f;
		readonly SkeletonData m_data;
		readonly Dictionary<int, TrackEntry> m_tracks = new Dictionary<int, TrackEntry>();

		public AnimationState(SkeletonData data)
		{
			m_data = data;
		}

		public event TrackEntryDelegate Start;
		public event TrackEntryDelegate Complete;
		public event TrackEntryDelegate End;

		Animation Find(string animationName)
		{
			return m_data.FindAnimation(animationName) ?? new Animation(animationName, StandInDuration);
		}

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			TrackEntry current;
			if (m_tracks.TryGetValue(trackIndex, out current))
			{
				End?.Invoke(current);
			}
			TrackEntry entry = new TrackEntry { Animation = Find(animationName), TrackIndex = trackIndex, Loop = loop };
			m_tracks[trackIndex] = entry;
			Start?.Invoke(entry);
			return entry;
		}

		public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
		{
			TrackEntry last;
			if (!m_tracks.TryGetValue(trackIndex, out last))
			{
				return SetAnimation(trackIndex, animationName, loop);
			}
			while (last.Next != null)
			{
				last = last.Next;
			}
			TrackEntry entry = new TrackEntry { Animation = Find(animationName), TrackIndex = trackIndex, Loop = loop };
			// A delay of zero or less counts from the end of the entry before.
			entry.m_delay = delay <= 0f ? Math.Max(0f, last.Animation.Duration + delay) : delay;
			last.Next = entry;
			return entry;
		}

		public TrackEntry GetCurrent(int trackIndex)
		{
			TrackEntry entry;
			return m_tracks.TryGetValue(trackIndex, out entry) ? entry : null;
		}

		public void ClearTracks()
		{
			foreach (TrackEntry entry in new List<TrackEntry>(m_tracks.Values))
			{
				End?.Invoke(entry);
			}
			m_tracks.Clear();
		}

		public void Update(float delta)
		{
			foreach (KeyValuePair<int, TrackEntry> pair in new List<KeyValuePair<int, TrackEntry>>(m_tracks))
			{
				TrackEntry entry = pair.Value;
				entry.TrackTime += delta;
				float duration = entry.Animation.Duration;
				int completed = duration > 0f ? (int)(entry.TrackTime / duration) : 1;
				if (!entry.Loop)
				{
					completed = Math.Min(completed, 1);
				}
				if (completed > entry.m_completions)
				{
					entry.m_completions = completed;
					entry.FireComplete();
					Complete?.Invoke(entry);
				}
				TrackEntry next = entry.Next;
				if (next != null && GetCurrent(pair.Key) == entry && entry.TrackTime >= next.m_delay)
				{
					End?.Invoke(entry);
					m_tracks[pair.Key] = next;
					next.TrackTime = entry.TrackTime - next.m_delay;
					Start?.Invoke(next);
				}
			}
		}
	}
}

namespace Spine.Unity
{
	public class SkeletonGraphic : MaskableGraphic
	{
		readonly Spine.SkeletonData m_data = new Spine.SkeletonData();
		Spine.AnimationState m_state;
		Spine.Skeleton m_skeleton;

		public Spine.AnimationState AnimationState
		{
			get { return m_state ?? (m_state = new Spine.AnimationState(m_data)); }
		}

		public Spine.Skeleton Skeleton
		{
			get { return m_skeleton ?? (m_skeleton = new Spine.Skeleton(m_data)); }
		}

		protected virtual void Update()
		{
			if (m_state != null)
			{
				m_state.Update(Time.deltaTime);
			}
		}
	}
}
