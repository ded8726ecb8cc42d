/*
 * Plays the music list in order, or shuffled, through one AudioSource. It moves to the next clip
 * when the current one ends and wraps at the end of the list, while the volume eases toward
 * volumeTarget each frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class MusicPlayer : SingletonBehaviour<MusicPlayer>
{
	[Header("State")]
	[ReadOnly][SerializeField]
	private bool isPlaying;

	[ReadOnly][SerializeField]
	private int currentIndex;
	public float volumeTarget;

	[Header("Settings")]
	public bool shufflePlay;

	[Header("References")]
	public AudioSource musicSource;
	public List<AudioClip> music = new List<AudioClip>();
	public bool playOnStart = true;

	protected override void OnInitialize() { }
	protected override void OnEnabling() { }
	protected override void OnDestroying() { }

	void Start()
	{
		if(SettingsManager.Get().music.enabled && playOnStart) Play();
	}

	public bool IsPlaying()
	{
		return isPlaying;
	}

	public void Play()
	{
		if(isPlaying) return;

		isPlaying = true;

		// Shuffles the list itself, so its stored order changes.
		if(shufflePlay) music.Shuffle();

		currentIndex = 0;

		musicSource.clip = music[currentIndex];
		musicSource.Play();
	}

	public void Next()
	{
		if(!isPlaying) return;
		
		currentIndex++;
		if(currentIndex >= music.Count)
		{
			currentIndex = 0;

			// Each full pass through the list gets a new order.
			if(shufflePlay) music.Shuffle();
		}

		musicSource.clip = music[currentIndex];
		musicSource.Play();
	}

	public void Stop()
	{
		if(!isPlaying) return;

		isPlaying = false;

		musicSource.Stop();
	}

	public void Toggle()
	{
		if(isPlaying) Stop();
		else Play();
	}

	public void SetMusicEnabled(bool enabled)
	{
		// Disabling only fades the volume to 0; playback carries on.
		volumeTarget = enabled ? 0.2f : 0;

		if(enabled)
		{
			musicSource.volume = volumeTarget;

			// Stop followed by Play restarts from the first clip at the new volume.
			Stop();
			Play();
		}
	}

	void Update()
	{
		musicSource.volume += (volumeTarget - musicSource.volume) * Timeg.safeDelta(3);

		// Also advances when the source stops for any other reason while isPlaying is set.
		if(isPlaying && !musicSource.isPlaying) Next();
	}
}
