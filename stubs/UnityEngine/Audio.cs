// Stand-in for Unity's audio types (AudioClip, AudioSource, AudioListener): no sound is played;
// each keeps what the game sets so it can be read back.
namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		float level = 1f;
		bool playing;

		/// <summary>
		/// Host side: the last clip PlayOneShot played, so it can be checked.
		/// </summary>
		public AudioClip lastOneShot;

		/// <summary>
		/// Clamped to 0..1.
		/// </summary>
		public float volume
		{
			get { return level; }
			set { level = Mathf.Clamp(value, 0f, 1f); }
		}

		/// <summary>
		/// True from Play until Stop, while the source is enabled on an active object.
		/// </summary>
		public bool isPlaying
		{
			get { return playing && isActiveAndEnabled; }
		}

		/// <summary>
		/// Plays clip; a disabled source or one on an inactive object does not play, as in Unity.
		/// </summary>
		public void Play()
		{
			playing = isActiveAndEnabled && clip != null;
		}

		public void Stop()
		{
			playing = false;
		}

		public void PlayOneShot(AudioClip clip)
		{
			if (isActiveAndEnabled && clip != null)
			{
				lastOneShot = clip;
			}
		}
	}

	public class AudioListener : Behaviour
	{
		/// <summary>
		/// Pauses all sound while true.
		/// </summary>
		public static bool pause;

		internal static void Reset()
		{
			pause = false;
		}
	}
}
