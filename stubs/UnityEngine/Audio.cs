// Engine stand-in for UnityEngine's sound types: nothing is played, the source keeps its state (see README.md).
namespace UnityEngine {
	/// <summary>A blank clip: no samples.</summary>
	public sealed class AudioClip: Object {
		internal AudioClip(string name) { this.name = name; }
		public float length { get { return 0f; } }
	}

	public sealed class AudioSource: Behaviour {
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		bool m_Playing, m_Paused;
		internal float m_Time;

		/// <summary>Playing from Play until Stop, or until a clip that does not loop has run its length.</summary>
		public bool isPlaying { get {
			return m_Playing && !m_Paused && clip != null && (loop || m_Time < clip.length);
		} }
		public void Play() { m_Playing = true; m_Paused = false; m_Time = 0; }
		public void Stop() { m_Playing = false; m_Paused = false; m_Time = 0; }
		public void Pause() { if(m_Playing) m_Paused = true; }
		internal void Advance(float dt) {
			if(m_Playing && !m_Paused) {
				m_Time += dt;
				if(!loop && (clip == null || m_Time >= clip.length)) m_Playing = false;
			}
		}
	}
}
