using UnityEngine;
using UnityEngine.Audio;
using System;

/// <summary>
/// One named clip with its mixer group and settings, plus the runtime AudioSource the manager
/// creates.
/// </summary>
[Serializable]
public class Sound
{
	public string name;

	public AudioClip clip;

	public AudioMixerGroup mixerBus;

	[Range(0f, 1f)]
	public float volume = 1f;

	[Range(.1f, 2f)]
	public float pitch = 1f;

	[HideInInspector]
	public AudioSource source;

	public bool loop;
	public bool fadeOut;
	public float fadeSpeed;

	bool _isPlaying;
	public bool isPlaying
	{
		get
		{
			return _isPlaying;
		}
		set
		{
			//If the value has changed
			if (_isPlaying != value)
			{
				_isPlaying = value;
				//If the change is to start playing The source is not already playing
				if (_isPlaying  && !source.isPlaying)
				{
					//set it to play
					source.Play();
				}
			}
		}
	}


	public void Tick(float deltaTime)
	{
		if (!isPlaying)
		{
			// Fades by audioFallOffSpeed per second; at 2 per second, a volume of 1 is silent
			// after half a second.
			source.volume -= AudioManager.instance.audioFallOffSpeed * deltaTime;

			//CHeck if completely silent and stop playing it if so
			if (source.volume <= 0)
			{
				source.Stop();
			}
		}
		else
		{
			source.volume = volume;
			if (!source.isPlaying)
			{
				// A non-looping clip that ended clears the flag, so a later Play starts it again.
				isPlaying = false;
			}
		}
	}

}
