using UnityEngine;
using UnityEngine.Events;

public class MoveScript : MonoBehaviour {
	public Transform target; 		//What this game-object should follow
	[Unit("Seconds")] public float duration;			//For how long it should take to reach the target, this is also the duration for the whole transition
	public bool follow; 			//If it should follow or not

	[Header("Transition settings")]
	public TransitionSettings position;
	public TransitionSettings rotation;
	public TransitionSettings scale;

	[Header("Events")]
	public UnityEvent onTransitionStart;
	public UnityEvent onTransitionEnd;

	[Header("General Presets")]
	[Buttons("In", "SetRecommendedIn", "Out", "SetRecommendedOut", "In & Out", "SetRecommendedInOut")]
	public Nothing recommended;
	[Buttons("In", "SetRecommendedInBouncy", "Out", "SetRecommendedOutBouncy", "In & Out", "SetRecommendedInOutBouncy")]
	public Nothing bouncyRecommended;

	[Buttons("Move to target", "Move")]
	public Nothing moveTo;

	private float time;				//How long it has been since we started the move, if we passed the duration we are done
	private bool moving;			//If we are currently transitioning, triggered by Move()
	private TransformObject from;	//If not following, these are the cached positions before the transition started
	private TransformObject to;		//These are not cahced, but are always up to date when following

	public void SetRecommendedIn(){
		position.SetInStrong();
		rotation.SetInModerate();
		scale.SetInStrong();
	}
	public void SetRecommendedOut(){
		position.SetOutStrong();
		rotation.SetOutModerate();
		scale.SetOutStrong();
	}
	public void SetRecommendedInOut(){
		position.SetInOutStrong();
		rotation.SetInOutModerate();
		scale.SetInOutStrong();
	}

	public void SetRecommendedInBouncy(){
		position.SetInBouncyStrong();
		rotation.SetInModerate();
		scale.SetInBouncyStrong();
	}
	public void SetRecommendedOutBouncy(){
		position.SetOutBouncyStrong();
		rotation.SetOutModerate();
		scale.SetOutBouncyStrong();
	}
	public void SetRecommendedInOutBouncy(){
		position.SetInOutBouncyStrong();
		rotation.SetInOutModerate();
		scale.SetInOutBouncyStrong();
	}

	//Sets moving to true, triggers the movement
	public void Move(){
		// Without a target nothing starts, and no start event fires.
		if(target == null){
			return;
		}
		// The start pose is captured once. The end pose is captured too, but it is refreshed every
		// frame when following.
		from = TransformObject.Extract(transform);
		to = TransformObject.Extract(target);
		time = 0;
		moving = true;
		onTransitionStart.Invoke();
	}

	public void SetAndMoveToTarget(Transform target){
		this.target = target;
		Move();
	}

	//Based on a %, sets the transform position based on animation settings
	private void SetPosition(float percent){
		if(position.enabled){
			// Position and rotation are in world space, while scale is local.
			transform.position = position.Evaluate(from.position, to.position, percent);
		}
	}

	//Based on a %, sets the transform rotation based on animation settings
	private void SetRotation(float percent){
		if(rotation.enabled){
			transform.rotation = rotation.Evaluate(from.rotation, to.rotation, percent);
		}
	}

	//Based on a %, sets the transform scale based on animation settings
	private void SetScale(float percent){
		if(scale.enabled){
			transform.localScale = scale.Evaluate(from.scale, to.scale, percent);
		}
	}

	private void Update(){
		// Without a target, even a running transition freezes where it is.
		if(target == null){
			return;
		}
		if(moving){
			time += Time.deltaTime;
			// With a duration of 0, the value is infinite and clamps to 1, so the move finishes in
			// its first frame.
			float percent = Mathf.Clamp01(time / duration);
			if(follow){
				to.Update(target);
			}
			SetPosition(percent);
			SetRotation(percent);
			SetScale(percent);
			// The clamp makes an exact 1 reachable, so the end event fires exactly once.
			if(percent == 1){
				moving = false;
				onTransitionEnd.Invoke();
			}
		}else if(follow){
			to.Update(target);
			SetPosition(1);
			SetRotation(1);
			SetScale(1);
		}
	}

	//Base for the TransformObject, used as caching for target and normal state for this. The state before the transition is the start, and when following we use the same structure for to save the target every frame
	[System.Serializable]
	public struct TransformObject{
		/// <summary>
		/// Holds world position and rotation but local scale, matching what Extract reads.
		/// </summary>
		[ReadOnly] public Vector3 position;
		[ReadOnly] public Quaternion rotation;
		[ReadOnly] public Vector3 scale;

		//This returns a new TransformObject with the given transforms data
		public static TransformObject Extract(Transform t){
			TransformObject to = new TransformObject();
			to.position = t.position;
			to.rotation = t.rotation;
			to.scale = t.localScale;
			return to;
		}

		//This updates this struct for each frame, with the given transforms data
		public void Update(Transform t){
			position = t.position;
			rotation = t.rotation;
			scale = t.localScale;
		}
	}
}
