using UnityEngine;
using System.Collections.Generic;

// Clips are loaded from Resources "Sounds/<name>"; animal sounds and game effects each play on an
// AudioSource of their own, added to this object.
public class SoundManager : SingletonForScripts<SoundManager> {

	public AudioSource AnimalSource;
	public AudioSource EffectSource;

	private Dictionary<string, AudioClip> Clips = new Dictionary<string, AudioClip>();

	// "Stop" stops the animal sound.
	public void playAnimalSound(string soundName) {
		if (AnimalSource == null) {
			AnimalSource = gameObject.AddComponent<AudioSource>();
		}
		if (soundName == "Stop") {
			AnimalSource.Stop();
			return;
		}
		Play(AnimalSource, soundName);
	}

	public void playGameEffectSound(string soundName) {
		if (EffectSource == null) {
			EffectSource = gameObject.AddComponent<AudioSource>();
		}
		Play(EffectSource, soundName);
	}

	// A clip already playing on that source is left to play on, not restarted.
	void Play(AudioSource source, string soundName) {
		if (source.isPlaying && source.clip != null && source.clip.name == soundName) {
			return;
		}
		if (!Clips.ContainsKey(soundName)) {
			Clips[soundName] = Resources.Load<AudioClip>("Sounds/" + soundName);
		}
		source.clip = Clips[soundName];
		source.Play();
	}
}
