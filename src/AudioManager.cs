/*
 * Keeps one persistent instance that gives each Sound its own AudioSource and plays sounds by
 * name. Play and Stop only set a Sound's isPlaying flag. Each Update frame hands the frame time to
 * every Sound's Tick.
 */
using UnityEngine.Audio;
using UnityEngine;
using UnityEngine.UI;
using System;

public class AudioManager : MonoBehaviour
{
	public float audioFallOffSpeed;
	public Sound[] sounds;

	public static AudioManager instance;

	public bool resetValues;

	void Awake()
	{
		// A second copy destroys its whole GameObject and returns before the loop, so no Sound is
		// given a second AudioSource.
		if (instance == null)
		{
			instance = this;
		}
		else {
			Destroy(gameObject);
			return;
		}

		DontDestroyOnLoad(gameObject);

		foreach (Sound sound in sounds)
		{
			sound.source = gameObject.AddComponent<AudioSource>();
			sound.source.clip = sound.clip;
			sound.source.volume = sound.volume;
			sound.source.pitch = sound.pitch;
			sound.source.loop = sound.loop;

			sound.source.outputAudioMixerGroup = sound.mixerBus;
		}

	}

	void Start()
	{
		instance.Play("Ambience");
	}

	void Update()
	{
		if (resetValues)
		{
			ResetValues();
			resetValues = false;
		}

		foreach (Sound sound in sounds)
		{
			sound.Tick(Time.deltaTime);
		}
	}

	public void Play(string name)
	{
		// Array.Find returns the first match, so with duplicate names only the first entry is
		// used.
		Sound sound = Array.Find(sounds, sound => sound.name == name);
		if (sound == null)
		{
			Debug.LogWarning("Sound:" + name + " not found!");
			return;
		}
		sound.isPlaying = true;
	}


	public void Stop(string name) {
		Sound sound = Array.Find(sounds, sound => sound.name == name);
		if (sound == null)
		{
			Debug.LogWarning("Sound:" + name + " not found!");
			return;
		}
		sound.isPlaying = false;
	}


	[ContextMenu("Player Call received")]
	public void PlayCall()
	{
		Play("light_turn_on");
	}

	void ResetValues()
	{

		foreach (Sound sound in sounds)
		{
			sound.source.clip = sound.clip;
			sound.source.volume = sound.volume;
			sound.source.pitch = sound.pitch;
			sound.source.loop = sound.loop;
		}
	}

	public void playRandomConvo()
	{
		// Integer Random.Range excludes its upper bound, so idx is 1 to 4; for example, 3 plays
		// conversation_3.
		int idx = UnityEngine.Random.Range(1, 5);
		string convo = "conversation_" + idx;
		Play(convo);
	}

}
