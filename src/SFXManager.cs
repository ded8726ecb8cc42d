/*
 * Plays sound effects by taking a pooled copy of sfxBaseObject, which carries an AudioSource and
 * an SFXMonitor. Playback starts from a coroutine on the singleton so an optional delay can pass
 * first. All the static overloads end in PlayDelayed or PlayPitchyDelayed, which set pitch, clip
 * and volume, start playback and record the start time in the playing table. With checkPlaying
 * set, a clip counts as busy for isPlayingThreshold seconds after its last start and is skipped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SFXManager : SingletonBehaviour<SFXManager>
{
	public GameObject sfxBaseObject;
	/// <summary>
	/// Seconds after a start during which IsPlaying reports a clip as playing, whatever the clip's
	/// real length.
	/// </summary>
	public float isPlayingThreshold;

	public bool sfxEnabled;

	public float baseVolume = 0.8f;

	protected override void OnInitialize()
	{
		CustomAwake();
	}

	protected override void OnEnabling() { }
	protected override void OnDestroying() { }

	void CustomAwake()
	{
		// If no object is assigned, one is built under this manager with both components it needs.
		if(sfxBaseObject == null)
		{
			sfxBaseObject = new GameObject("SFX Base");
			sfxBaseObject.transform.parent = transform;
			sfxBaseObject.transform.localPosition = Vector3.zero;

			sfxBaseObject.AddComponent<AudioSource>();
			sfxBaseObject.AddComponent<SFXMonitor>();
			
		}
		else if(sfxBaseObject.GetComponent<AudioSource>() == null || sfxBaseObject.GetComponent<SFXMonitor>() == null)
		{
			// An assigned object that lacks a component is kept as it is; only the error is
			// logged.
			Debug.LogError("SFXManager: sfxBaseObject does not contain an AudioSource of SFXMonitor!");
			return;
		}
	}

	public void SetSFXEnabled(bool sfxEnabled)
	{
		this.sfxEnabled = sfxEnabled;
	}

	#region static methods

	static AudioSource GetSoundObject(Vector3 position)
	{
		GameObject soundObject = Pool.get(Get().sfxBaseObject);

		Dump.me(soundObject);

		return soundObject.GetComponent<AudioSource>();
	}

	/// <summary>
	/// Overloads without a position pass Vector3.zero.
	/// </summary>
	public static void PlayPitchyRandom(List<AudioClip> clips, float volume = 1, float delay = 0, bool checkPlaying = false) { PlayPitchyRandom(clips, Vector3.zero, volume, delay, checkPlaying); }
	public static void PlayPitchyRandom(List<AudioClip> clips, Vector3 position, float volume = 1, float delay = 0, bool checkPlaying = false)
	{
		if(clips.Count == 0) return;

		// The whole list is checked before a clip is picked, so a recent start of any clip in it
		// blocks playback. The chosen clip is checked again after the delay.
		if(checkPlaying)
		if(IsPlaying(clips)) return;

		PlayPitchy(clips.GetRandom(), position, volume, delay, checkPlaying);
	}

	public static void PlayPitchy(AudioClip clip, float volume = 1, float delay = 0, bool checkPlaying = false) { PlayPitchy(clip, Vector3.zero, volume, delay, checkPlaying); }
	public static void PlayPitchy(AudioClip clip, Vector3 position, float volume = 1, float delay = 0, bool checkPlaying = false)
	{
		Get().StartCoroutine(Get().PlayPitchyDelayed(clip, position, volume, delay, checkPlaying));
	}
	IEnumerator PlayPitchyDelayed(AudioClip clip, Vector3 position, float volume = 1, float delay = 0, bool checkPlaying = false)
	{
		// sfxEnabled is read once, before the delay, so disabling sound during a delay does not
		// stop this sound.
		if(!sfxEnabled) yield break;
		
		// Delays at or under float.Epsilon skip the wait, so the sound starts without yielding a
		// frame.
		if(delay > float.Epsilon) yield return new WaitForSeconds(delay);

		if(checkPlaying)
		if(IsPlaying(clip)) yield break;

		AudioSource source = GetSoundObject(position);

		source.pitch = Randomg.Range(0.9f,1.1f);
		source.clip = clip;
		// Volume is scaled by baseVolume here, so baseVolume 0.8 with volume 1 plays at 0.8.
		source.volume = baseVolume * volume;

		source.Play();
		// A pooled copy may still hold the listener from its last use, so it is cleared to keep
		// that listener from getting events.
		source.GetComponent<SFXMonitor>().listener = null;
		SetPlaying(clip);
	}

	public static void PlayRandom(List<AudioClip> clips, bool checkPlaying = false) { PlayRandom(clips, Vector3.zero, SFXManager.Get().baseVolume, 1, 0, checkPlaying); }
	public static void PlayRandom(List<AudioClip> clips, float delay, bool checkPlaying = false) { PlayRandom(clips, Vector3.zero, SFXManager.Get().baseVolume, 1, delay, checkPlaying); }
	public static void PlayRandom(List<AudioClip> clips, float pitch, float delay, bool checkPlaying = false) { PlayRandom(clips, Vector3.zero, SFXManager.Get().baseVolume, pitch, delay, checkPlaying); }
	/// <summary>
	/// Volume is passed on unscaled, while the shorter overloads pass baseVolume itself as the
	/// volume. On this path a volume of 1 therefore plays at full volume, not 0.8.
	/// </summary>
	public static void PlayRandom(List<AudioClip> clips, float volume, float pitch, float delay, bool checkPlaying = false) { PlayRandom(clips, Vector3.zero, volume, pitch, delay, checkPlaying); }
	public static void PlayRandom(List<AudioClip> clips, Vector3 position, float volume, float pitch, float delay, bool checkPlaying)
	{
		if(clips.Count == 0) return;

		Play(clips.GetRandom(), position, volume, pitch, delay, checkPlaying);
	}

	public delegate void GetSFXListener(SFXMonitor listener);

	public static void Play(AudioClip clip, ISFXListener listener, bool checkPlaying = false) { Play(clip, Vector3.zero, 1, 0, listener, checkPlaying); }
	public static void Play(AudioClip clip, float pitch = 1, float delay = 0, ISFXListener listener = null, bool checkPlaying = false) { Play(clip, Vector3.zero, pitch, delay, listener, checkPlaying); }
	public static void Play(AudioClip clip, Vector3 position, float pitch = 1, float delay = 0, ISFXListener listener = null, bool checkPlaying = false)
	{
		// Does nothing when Get() returns null.
		if(SFXManager.Get() == null) return;

		Get().StartCoroutine(Get().PlayDelayed(clip, position, Get().baseVolume, pitch, delay, listener, checkPlaying));
	}
	public static void Play(AudioClip clip, Vector3 position, float volume, float pitch, float delay, ISFXListener listener = null, bool checkPlaying = false)
	{
		if(SFXManager.Get() == null) return;

		Get().StartCoroutine(Get().PlayDelayed(clip, position, volume, pitch, delay, listener, checkPlaying));
	}
	public static void Play(AudioClip clip, Vector3 position, float volume, float pitch, float delay, bool checkPlaying)
	{
		if(SFXManager.Get() == null) return;

		Get().StartCoroutine(Get().PlayDelayed(clip, position, volume, pitch, delay, null, checkPlaying));
	}

	IEnumerator PlayDelayed(AudioClip clip, Vector3 position, float volume = 1, float pitch = 1, float delay = 0, ISFXListener listener = null, bool checkPlaying = false)
	{
		if(!sfxEnabled) yield break;

		if(delay > float.Epsilon) yield return new WaitForSeconds(delay);

		if(checkPlaying)
		if(IsPlaying(clip)) yield break;

		AudioSource source = GetSoundObject(position);

		source.pitch = pitch;
		source.clip = clip;
		source.volume = volume;

		source.Play();

		// Set after Play in the same frame, so the monitor's next Update already sees the listener
		// and calls OnSFXStart.
		source.GetComponent<SFXMonitor>().listener = listener;

		SetPlaying(clip);
	}

	/// <summary>
	/// Maps each clip to the Time.realtimeSinceStartup of its most recent start; entries are kept
	/// for the whole run.
	/// </summary>
	static Dictionary<AudioClip, float> playing = new Dictionary<AudioClip, float>();

	static void SetPlaying(AudioClip clip)
	{
		if(playing == null) return;
		if(clip == null) return;

		if(!playing.ContainsKey(clip)) playing.Add(clip, 0);
		
		playing[clip] = Time.realtimeSinceStartup;
	}

	public static bool IsPlaying(List<AudioClip> clips)
	{
		foreach(AudioClip clip in clips)
		{
			if(IsPlaying(clip)) return true;
		}

		return false;
	}

	public static bool IsPlaying(AudioClip clip)
	{
		if(playing.ContainsKey(clip))
		{
			// With a 0.1 threshold and a start at 10.00, a query at 10.05 tests 10.00 > 9.95 and
			// returns true, while a query at 10.20 tests 10.00 > 10.10 and returns false. Real
			// time is used, so the time scale has no effect.
			return playing[clip] > Time.realtimeSinceStartup - Get().isPlayingThreshold;
		}
		else
		{
			return false;
		}
	}
	#endregion
}
