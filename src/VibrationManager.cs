/*
 * Queues and fires device vibrations. Each static Vibrate overload first calls Initialize, which
 * looks up the vibrator through the Java bridge once. It then calls the vibrator when isAndroid
 * and success both hold; otherwise it calls Handheld.Vibrate if no instance exists or the instance
 * has useFallback. DelayedVibrate adds timed jobs to the instance that Get finds or creates, and
 * Update fires each job whose time has passed, choosing the call by job subclass. If the lookup
 * fails and useFallback is off, CustomAwake sets the static quit flag, which stops new delayed
 * jobs and the Update loop.
 */
using System.Collections.Generic;
using UnityEngine;

public class VibrationManager : MonoBehaviour {
	/// <summary>
	/// time is the Time.time at which Update fires the job; a plain VibrationJob means a default
	/// vibration.
	/// </summary>
	public class VibrationJob {
		public float time;
	}

	public class LengthyVibrationJob : VibrationJob {
		public long ms;
	}

	public class PatternedVibrationJob : VibrationJob {
		public long[] pattern;
		public int repeat;
	}

	/// <summary>
	/// Where the Java bridge answers null (no Android player), Initialize stops at a null check
	/// and success stays false.
	/// </summary>
	static AndroidJavaClass unityPlayer = null;
	static AndroidJavaObject currentActivity, vibrator;
	/// <summary>
	/// Set before the lookup starts, so Initialize tries at most once per run, even after a
	/// failure.
	/// </summary>
	static bool initialized;
	static bool success;

	public bool useFallback;
	/// <summary>
	/// Static, so once CustomAwake sets it, delayed jobs and Update stay off for every instance.
	/// </summary>
	static bool quit;

	List<VibrationJob> vibrationJobs = new List<VibrationJob>();

	static VibrationManager instance;

	void Awake () {
		instance = this;
		CustomAwake();
	}

	/// <summary>
	/// Falls back to any instance in the scene, then to a new GameObject; its AddComponent runs
	/// Awake and so CustomAwake.
	/// </summary>
	public static VibrationManager Get () {
		if (instance == null) {
			instance = FindObjectOfType<VibrationManager>();
		}
		if (instance == null) {
			var go = new GameObject();
			go.name = "VibrationManager";
			instance = go.AddComponent<VibrationManager>();
		}
		return instance;
	}

	void OnDestroy () {
		instance = null;
	}

	void CustomAwake () {
		Initialize();
		if (!success && !useFallback) { 
			quit = true;
		}
	}

	static void Initialize () {
		if (initialized) return;
		initialized = true;
		try {
			unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			if (unityPlayer == null) return;
			currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			if (currentActivity == null) return;
			vibrator = currentActivity.Call<AndroidJavaObject>("getSystemService", "vibrator");
			if (vibrator == null) return;
		} catch (System.Exception e) {
			Debug.Log("Could not load Android vibrator: " + e); 
		}
		success = true;
	}

	void Update () {
		if (quit) return;
		for (int i = 0; i < vibrationJobs.Count; i++) {
			// Time.time follows Time.timeScale, so delays stretch when the game is slowed.
			if (vibrationJobs[i].time <= Time.time) {
				Vibrate(vibrationJobs[i]);
				vibrationJobs.RemoveAt(i);
			}
		}
	}

	static void Vibrate (VibrationJob job) {
		if (job is LengthyVibrationJob) {
			Vibrate((job as LengthyVibrationJob).ms);
		} else if (job is PatternedVibrationJob) {
			PatternedVibrationJob pJob = job as PatternedVibrationJob;
			Vibrate(pJob.pattern, pJob.repeat);
		} else {
			Vibrate();
		}
	}

	public static void Vibrate () {
		Initialize();
		if (isAndroid() && success) {
			vibrator.Call("vibrate");
		} else if (instance == null || instance.useFallback) {
			Handheld.Vibrate();
		}
	}

	public static void DelayedVibrate (float delay) {
		if (quit) return;
		// Get() makes the manager when none exists yet.
		Get().vibrationJobs.Add(new VibrationJob(){ time = Time.time + delay });
	}

	public static void DelayedVibrate (float delay, long milliseconds) {
		if (quit) return;
		Get().vibrationJobs.Add(new LengthyVibrationJob(){ ms = milliseconds, time = Time.time + delay });
	}

	public static void DelayedVibrate (float delay, long[] pattern, int repeat = 1) {
		if (quit) return;
		Get().vibrationJobs.Add(new PatternedVibrationJob(){ pattern = pattern, repeat = repeat, time = Time.time + delay });
	}

	public static void Vibrate (long milliseconds) {
		Initialize();
		if (isAndroid() && success) {
			vibrator.Call("vibrate", milliseconds);
		} else if (instance == null || instance.useFallback) {
			Handheld.Vibrate();
		}
	}

	public static void Vibrate (long[] pattern, int repeat = 1) {
		Initialize();
		if (isAndroid() && success) {
			vibrator.Call("vibrate", pattern, repeat);
		} else if (instance == null || instance.useFallback) {
			Handheld.Vibrate();
		}
	}

	public static bool HasVibrator () {
		return isAndroid();
	}

	public static void Cancel () {
		Initialize();
		if (isAndroid() && success) {
			vibrator.Call("cancel");
		}
	}

	static bool isAndroid () {
		return false;
	}
}
