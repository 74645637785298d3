// Stand-in for the Spine runtime (Spine, Spine.Unity): no skeleton is drawn. SkeletonGraphic
// advances its AnimationState each frame while active; a track entry lasts its animation's
// duration (a stand-in of one second when the skeleton data has no such animation), then fires
// Complete (each loop when looping).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Spine
{
	public class Animation
	{
		internal Animation(string name, float duration)
		{
			Name = name;
			Duration = duration;
		}

		public string Name { get; private set; }

		public float Duration { get; private set; }
	}

	// A placeholder's skeleton data holds no animations.
	public class SkeletonData
	{
		internal readonly List<Animation> m_animations = new List<Animation>();

		public Animation FindAnimation(string animationName)
		{
			return m_animations.Find(a => a.Name == animationName);
		}
	}

	public class Skeleton
	{
		internal Skeleton(SkeletonData data)
		{
			Data = data;
		}

		public SkeletonData Data { get; private set; }
	}

	public class TrackEntry
	{
		internal int m_completions;
		internal float m_time;

		public Animation Animation { get; internal set; }

		public bool Loop { get; set; }
	}

	public class AnimationState
	{
		public delegate void TrackEntryDelegate(TrackEntry trackEntry);

		const float StandInDuration = 1f;
		readonly SkeletonData m_data;
		readonly Dictionary<int, TrackEntry> m_tracks = new Dictionary<int, TrackEntry>();

		internal AnimationState(SkeletonData data)
		{
			m_data = data;
		}

		public event TrackEntryDelegate Complete;

		Animation Find(string animationName)
		{
			// A name the skeleton data lacks gets a one-second animation here, where the Spine
			// runtime's SetAnimation throws an ArgumentException.
			return m_data.FindAnimation(animationName) ?? new Animation(animationName, StandInDuration);
		}

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			TrackEntry entry = new TrackEntry { Animation = Find(animationName), Loop = loop };
			m_tracks[trackIndex] = entry;
			return entry;
		}

		internal void Update(float delta)
		{
			foreach (KeyValuePair<int, TrackEntry> pair in new List<KeyValuePair<int, TrackEntry>>(m_tracks))
			{
				TrackEntry entry = pair.Value;
				entry.m_time += delta;
				float duration = entry.Animation.Duration;
				int completed = duration > 0f ? (int)(entry.m_time / duration) : 1;
				if (!entry.Loop)
				{
					completed = Math.Min(completed, 1);
				}
				if (completed > entry.m_completions)
				{
					entry.m_completions = completed;
					Complete?.Invoke(entry);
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
