using UnityEngine;

/// <summary>
/// Each cycle spans one unit of time. At speed 1, one cycle lasts one second.
/// </summary>
public abstract class BaseLooper : MonoBehaviour {
	public bool onEnable;
	public bool loop;
	[Header("Loop Settings")]
	public float speed = 1;
	[Buttons("Play", "Play", "Request Stop", "Stop", "Full Stop", "FullStop")]
	public Nothing debugLooping;

	private bool playing;
	private bool stopRequested;
	private float time;
	private int playIndex;

	//How we loop
	public abstract void OnUpdate(float time); //in here we evaluate the curve and position the transform etc.
	public abstract void OnStart(); //in here we set any references to the original object. Indexes etc.
	public abstract void OnEnd(); //In here we clean up anything we have done during OnStart

	private void OnEnable(){
		if(onEnable){
			Play();
		}
	}

	public bool IsPlaying(){
		return playing;
	}

	public bool IsStopping(){
		return stopRequested;
	}

	public void Play(bool loop, bool restartIfPlaying = false){
		stopRequested = false;
		this.loop = loop;
		// A call on a playing looper only updates loop and clears a stop request, unless a restart
		// is asked for.
		if(!restartIfPlaying && playing){
			return;
		}
		playing = true;
		// Snapping time to a whole number starts the new cycle at phase 0.
		playIndex = time.floorInt();
		time = playIndex;
		OnStart();
		OnUpdate(time);
	}

	public void Play(){
		Play(loop);
	}

	public void Stop(){
		stopRequested = true;
	}

	public void FullStop(){
		stopRequested = false;
		playing = false;
		playIndex = time.floorInt();
		time = playIndex;
		// Leaves the target in its phase-0 pose.
		OnUpdate(0);
	}

	private void Update () {
		// Time advances only inside the current cycle. OnUpdate receives the phase from 0 to 1.
		if(playing && time >= playIndex && time < playIndex + 1){
			time +=  Time.deltaTime * speed;
			OnUpdate(time - playIndex);
		}
		if(time >= playIndex + 1){
			// Stop() takes effect only at the end of the current cycle.
			if(!loop || stopRequested){ //Dne
				FullStop();
				OnEnd();
			}else{
				OnStart();
			}
			// This moves to the cycle just entered. For example, time 2.03 gives index 2, so the
			// next phase starts at 0.03.
			playIndex = time.floorInt();
		}
	}
}
