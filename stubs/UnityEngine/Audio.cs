// Stand-in for the Unity engine's AudioSource and AudioListener (no rendering/physics/sound): nothing is heard; a sound "plays" for its clip's length.
// Each Play/PlayOneShot logs "[Sound] <clip name>", the record of what played ("(muted)" after it when the listener's
// volume, which this source does not ignore, is 0).
namespace UnityEngine
{
	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}

	public class AudioSource : Behaviour, ITicking
	{
		float m_Left;
		bool m_Playing;

		public AudioClip clip { get; set; }
		public bool ignoreListenerVolume { get; set; }
		public bool loop { get; set; }
		public float pitch { get; set; } = 1f;
		public float volume { get; set; } = 1f;
		public bool isPlaying { get { return m_Playing; } }

		public void Play()
		{
			if (clip == null) return;
			Log(clip);
			m_Playing = true;
			m_Left = clip.length;
		}

		public void PlayOneShot(AudioClip clip) { if (clip != null) Log(clip); }
		public void PlayOneShot(AudioClip clip, float volumeScale) { PlayOneShot(clip); }
		public void Stop() { m_Playing = false; }

		void Log(AudioClip c) { Debug.Log("[Sound] " + c.name + (!ignoreListenerVolume && AudioListener.volume == 0f ? " (muted)" : "")); }

		void ITicking.Tick(float deltaTime)
		{
			if (!m_Playing || loop) return;
			m_Left -= deltaTime * Mathf.Abs(pitch);
			if (m_Left <= 0f) m_Playing = false;
		}
	}
}
