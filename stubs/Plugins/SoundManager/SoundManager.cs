// Stand-in for the sound manager plug-in: plays a source as looping music and remembers it so StopAll
// can stop it (no fading).
using System.Collections.Generic;
using UnityEngine;

namespace DigitalRuby.SoundManagerNamespace {
	public static class SoundManager {
		internal static readonly List<AudioSource> playing = new List<AudioSource>();
		public static void StopAll() {
			foreach (AudioSource s in playing) if (s) s.Stop();
			playing.Clear();
		}
	}

	public static class SoundManagerExtensions {
		public static void PlayLoopingMusicManaged(this AudioSource source, float volume, float fadeSeconds, bool persist) {
			source.loop = true;
			source.volume = volume;
			source.Play();
			if (!SoundManager.playing.Contains(source)) SoundManager.playing.Add(source);
		}
	}
}
