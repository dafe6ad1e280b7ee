// Stand-in for the Unity engine's audio: sources keep the clip, volume, pan and loop they are
// given; there is no sound device, so a played clip counts as playing for its length on the
// host's frame clock (forever when looped) or until Stop.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		// Seconds, from the sound file's header.
		internal float length;
	}

	public class AudioListener : Behaviour
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1.0f;
		public float panStereo;

		private bool m_Playing;
		private float m_StartTime;

		public bool isPlaying
		{
			get { return m_Playing && clip != null && (loop || Time.realtimeSinceStartup - m_StartTime < clip.length); }
		}

		public void Play()
		{
			m_Playing = true;
			m_StartTime = Time.realtimeSinceStartup;
		}

		public void Stop()
		{
			m_Playing = false;
		}
	}
}
