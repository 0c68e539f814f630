using UnityEngine;
using System.Collections;

public class SoundController : MonoBehaviour {

	public AudioClip engine;
	public AudioClip engineIdle;
	public AudioClip TurboWhistle;
	public AudioClip TurboBOV;
	public AudioClip Supercharger;
	public AudioClip[] crashClips = new AudioClip[0];
	[HideInInspector]
	public AudioSource crashSound;

	AudioSource engineSound;
	AudioSource idleSound;
	AudioSource turboSound;
	AudioSource superchargerSound;
	Drivetrain drivetrain;
	bool throttleHeld;

	void Start () {
		drivetrain = GetComponent<Drivetrain>();
		InitSounds();
	}

	/// <summary>
	/// Builds the looping sources from the clips set now; sources from an earlier call are dropped
	/// first, so a swapped engine never plays twice. A clip left null gets no source.
	/// </summary>
	public void InitSounds () {
		AudioSource[] old = { engineSound, idleSound, turboSound, superchargerSound };
		foreach (AudioSource source in old) {
			if (source)
				Destroy(source.gameObject);
		}
		engineSound = engine ? CreateAudioSource("engineSound", 5, 0, engine, true, true, false) : null;
		idleSound = engineIdle ? CreateAudioSource("engineIdleSound", 5, 1, engineIdle, true, true, false) : null;
		turboSound = TurboWhistle ? CreateAudioSource("turboSound", 5, 0, TurboWhistle, true, true, false) : null;
		superchargerSound = Supercharger ? CreateAudioSource("superchargerSound", 5, 0, Supercharger, true, true, false) : null;
	}

	public AudioSource CreateAudioSource (string audioName, float minDistance, float volume, AudioClip clip, bool loop, bool playNow, bool destroyAfterFinished) {
		GameObject audioObject = new GameObject(audioName);
		audioObject.transform.position = transform.position;
		audioObject.transform.rotation = transform.rotation;
		audioObject.transform.parent = transform;
		AudioSource source = audioObject.AddComponent<AudioSource>();
		source.minDistance = minDistance;
		source.volume = volume;
		source.clip = clip;
		source.loop = loop;
		source.spatialBlend = 1;
		if (playNow)
			source.Play();
		if (destroyAfterFinished)
			StartCoroutine(DestroyAfter(audioObject, clip.length));
		return source;
	}

	IEnumerator DestroyAfter (GameObject audioObject, float seconds) {
		yield return new WaitForSeconds(seconds);
		Destroy(audioObject);
	}

	void Update () {
		// Revs as a share of the red line: 0.5 at 3200 of 6400 rpm.
		float revs = Mathf.Clamp01(drivetrain.rpm / drivetrain.maxRPM);
		float throttle = drivetrain.throttle;
		// Idle fades out over the first 1000 rpm above minRPM while the engine sound comes in.
		float idle = 1 - Mathf.Clamp01((drivetrain.rpm - drivetrain.minRPM) / 1000);
		if (engineSound) {
			engineSound.pitch = 0.5f + revs * 1.5f;
			engineSound.volume = (1 - idle * 0.7f) * (0.4f + throttle * 0.6f);
		}
		if (idleSound)
			idleSound.volume = idle;
		if (turboSound) {
			turboSound.pitch = 0.5f + revs;
			turboSound.volume = throttle * revs;
		}
		if (superchargerSound) {
			superchargerSound.pitch = 0.5f + revs;
			superchargerSound.volume = revs;
		}
		// Letting off after more than half throttle vents the turbo through the blow-off valve.
		if (throttle > 0.5f) {
			throttleHeld = true;
		}
		else if (throttle < 0.2f && throttleHeld) {
			throttleHeld = false;
			if (TurboWhistle && TurboBOV)
				CreateAudioSource("BOVSound", 5, 1, TurboBOV, false, true, true);
		}
	}
}
