using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the game's sounds by name. Lives on the GameManager prefab, so it lasts across scene
/// loads; each clip gets an AudioSource of its own.
/// </summary>
public class AudioManager : MonoBehaviour {
	public static AudioManager instance = null;

	public AudioClip[] clips;

	private Dictionary<string, AudioSource> sources = new Dictionary<string, AudioSource>();

	void Awake() {
		instance = this;
		foreach (AudioClip clip in clips) {
			AudioSource source = gameObject.AddComponent<AudioSource>();
			source.clip = clip;
			sources.Add(clip.name, source);
		}
	}

	public void PlaySound(string name) {
		AudioSource source = FindSource(name);
		if (source) {
			source.Play();
		}
	}

	public void StopSound(string name) {
		AudioSource source = FindSource(name);
		if (source) {
			source.Stop();
		}
	}

	/// <summary>
	/// Sets the pitch of every sound (slow motion slows them with time).
	/// </summary>
	public void SetPitch(float pitch) {
		foreach (AudioSource source in sources.Values) {
			source.pitch = pitch;
		}
	}

	AudioSource FindSource(string name) {
		AudioSource source;
		if (!sources.TryGetValue(name, out source)) {
			Debug.LogError("AudioManager: no sound named " + name);
			return null;
		}
		return source;
	}
}
