// Stand-in for the Unity engine (no renderer, no sound output): audio clips and sources as play state only.
namespace UnityEngine {
	public class AudioClip : Object {
		public float length;
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) {
			return new AudioClip(name, (float)lengthSamples / frequency);
		}
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1f, pitch = 1f, spatialBlend, minDistance = 1f;
		public bool loop;
		[System.NonSerialized] bool playing;
		[System.NonSerialized] float startedAt;
		// A clip that is not looped stops by itself once its length has passed in simulated time.
		public bool isPlaying {
			get {
				if (playing && !loop && clip && pitch != 0f && Time.time - startedAt >= clip.length / Mathf.Abs(pitch)) playing = false;
				return playing;
			}
		}
		public void Play() { playing = true; startedAt = Time.time; }
		public void Stop() { playing = false; }
	}
}
