// Stand-in for the Unity engine: built-in components (Camera, Canvas, Animator, ParticleSystem,
// AudioSource, GUILayer) as holders of their state; nothing is drawn, animated or played.
using System;

namespace UnityEngine
{
	public enum RenderMode
	{
		ScreenSpaceOverlay = 0,
		ScreenSpaceCamera = 1,
		WorldSpace = 2
	}

	public enum CameraClearFlags
	{
		Skybox = 1,
		Color = 2,
		SolidColor = 2,
		Depth = 3,
		Nothing = 4
	}

	public enum TextAnchor
	{
		UpperLeft = 0,
		UpperCenter = 1,
		UpperRight = 2,
		MiddleLeft = 3,
		MiddleCenter = 4,
		MiddleRight = 5,
		LowerLeft = 6,
		LowerCenter = 7,
		LowerRight = 8
	}

	public enum TouchScreenKeyboardType
	{
		Default = 0,
		ASCIICapable = 1,
		NumbersAndPunctuation = 2,
		URL = 3,
		NumberPad = 4,
		PhonePad = 5,
		NamePhonePad = 6,
		EmailAddress = 7
	}

	public sealed class Camera : Behaviour
	{
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;

		public bool orthographic { get; set; }

		public float nearClipPlane { get; set; } = 0.3f;

		public float farClipPlane { get; set; } = 1000f;

		public float depth { get; set; }

		public int cullingMask { get; set; } = -1;

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
		}

		// Without a projection, world units are screen pixels.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return position;
		}
	}

	public sealed class Canvas : Behaviour
	{
		public RenderMode renderMode { get; set; }

		public bool pixelPerfect { get; set; }

		public bool overrideSorting { get; set; }

		public int sortingOrder { get; set; }

		public string sortingLayerName { get; set; } = "Default";

		public Camera worldCamera { get; set; }
	}

	public sealed class GUILayer : Behaviour
	{
	}

	// There are no clips to run: playing a state does nothing.
	public class Animator : Behaviour
	{
		public float speed { get; set; } = 1f;

		public void Play(string stateName)
		{
		}

		public void Play(string stateName, int layer, float normalizedTime)
		{
		}

		public void PlayInFixedTime(string stateName, int layer, float fixedTime)
		{
		}

		public void Update(float deltaTime)
		{
		}
	}

	// Plays from Awake (play on awake) and stays alive for a stand-in duration of one second, so
	// an effect ends as a short one would.
	public sealed class ParticleSystem : Component
	{
		const float Duration = 1f;
		bool m_playing;
		float m_startedAt;

		internal override void OnActivated()
		{
			Play();
		}

		public bool isPlaying
		{
			get { return m_playing && Time.time - m_startedAt < Duration; }
		}

		public void Play()
		{
			m_playing = true;
			m_startedAt = Time.time;
		}

		public void Stop()
		{
			m_playing = false;
		}

		public bool IsAlive()
		{
			return isPlaying;
		}
	}

	// Keeps its clip and loop flag; no sound is made.
	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }

		public bool loop { get; set; }

		public void Play()
		{
		}

		public void Stop()
		{
		}
	}
}
