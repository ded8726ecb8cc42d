/*
 * Gatekeeper for all poppers. Pop, Unpop, PopStart, PopEnd, UnpopStart and UnpopEnd each ask
 * CanPerformTransition first, then stop coroutines, call the subclass hooks and record state. A
 * transition is refused when the chosen PopperBlocker is blocked, when transitionLabel is not
 * active in Transition, or when toggleOnlyMechanism is on and state already equals the target. The
 * blocker lookup happens lazily on the first check. state is written as soon as a transition
 * starts, not when its animation ends.
 */
using UnityEngine;

public abstract class BasePopper : MonoBehaviour, IPoppable
{
	#region Fields
	/// <summary>
	/// When true, a transition into the state already held is refused.
	/// </summary>
	public bool toggleOnlyMechanism = false;
	public bool unpoppedWhenDisabled = false;
	public bool debug = false;

	[Header("Transition State")]
	[ReadOnly]
	public TransitionState state;

	[ReadOnly]
	public PopperBlocker blocker;
	[ReadOnly]
	public bool baseInitialized = false;

	[Header("Transition Settings")]
	public string transitionLabel = string.Empty;

	#endregion

	#region Abstract Methods
	public abstract void DoPop();
	public abstract void DoUnpop();
	public abstract void SetPopping(float percent);
	public abstract void SetUnpopping(float percent);
	#endregion

	#region Unity Methods
	void Initialize()
	{
		if (baseInitialized)
			return;
		// The flag must be set first. OnDisable below calls PopStart, which re-enters Initialize
		// through CanPerformTransition and has to return at once.
		baseInitialized = true;

		// Disable myself if innactive
		if (!gameObject.activeInHierarchy)
			OnDisable();

		// Get parent PopperBlocker
		var blockers = transform.GetComponentsInParent<PopperBlocker>();
		if (blockers.Length == 0)
			return;

		// GetComponentsInParent includes this object. With several blockers, the one with the
		// greatest GetHierarchyDepth wins, and ties keep the earlier one.
		if (blockers.Length == 1)
			blocker = blockers[0];
		else
		{
			var deepest = blockers[0];
			int depth = deepest.GetHierarchyDepth();
			foreach (var b in blockers)
			{
				if (deepest == b)
					continue;
				var d = b.GetHierarchyDepth();
				if (d > depth)
				{
					depth = d;
					deepest = b;
				}
			}
			blocker = deepest;
		}
	}

	void OnDisable()
	{
		if (unpoppedWhenDisabled)
		{
			// PopStart may be refused, but state is set to Unpopped regardless.
			PopStart();
			state = TransitionState.Unpopped;
		}
	}
	#endregion

	#region Methods
	bool CanPerformTransition(string method, TransitionState stateTocheck)
	{
		if (debug)
		{
			var blockerCheck = Transition.IsBlocked(blocker);
			var wrongLabel = !Transition.IsTransitionLabelActive(transitionLabel);
			var conflitedState = toggleOnlyMechanism && state == stateTocheck;

			if (blockerCheck || wrongLabel || conflitedState) Debug.Log("BasePopper." + method + "(); BLOCK!! Blocked by Popper Blocker? " + blockerCheck + "; Wrong Label? " + Transition.activeTransitionLabel + " != " + transitionLabel + "? " + wrongLabel + "; State conflicted? " + conflitedState);
			else Debug.Log("BasePopper." + method + "(); Allowed!");
		}

		Initialize();
		if (Transition.IsBlocked(blocker))
			return false;
		if (!Transition.IsTransitionLabelActive(transitionLabel))
			return false;
		if (toggleOnlyMechanism && state == stateTocheck)
			return false;
		return true;
	}
	#endregion

	#region Pop Methods
	public void PopStart()
	{
		if (CanPerformTransition("PopStart", TransitionState.Unpopped))
		{
			StopAllCoroutines();
			SetPopping(0f);
			state = TransitionState.Unpopped;
		}
	}

	public void PopEnd()
	{
		if (CanPerformTransition("PopEnd", TransitionState.Popped))
		{
			StopAllCoroutines();
			SetPopping(1f);
			state = TransitionState.Popped;
		}
	}

	public void UnpopStart()
	{
		if (CanPerformTransition("UnpopStart", TransitionState.Popped))
		{
			StopAllCoroutines();
			SetUnpopping(0f);
			// UnpopStart records Popped, since an unpop begins from the popped state.
			state = TransitionState.Popped;
		}
	}

	public void UnpopEnd()
	{
		if (CanPerformTransition("UnpopEnd", TransitionState.Unpopped))
		{
			StopAllCoroutines();
			SetUnpopping(1f);
			state = TransitionState.Unpopped;
		}
	}

	public void Pop()
	{
		if (CanPerformTransition("Pop", TransitionState.Popped))
		{
			StopAllCoroutines();
			// An inactive object cannot run coroutines, so the end value is applied at once.
			if (gameObject.activeInHierarchy)
			{
				DoPop();
			}
			else
			{
				SetPopping(1f);
			}
			state = TransitionState.Popped;
		}
	}

	public void Unpop()
	{
		if (CanPerformTransition("Unpop", TransitionState.Unpopped))
		{
			StopAllCoroutines();
			if (gameObject.activeInHierarchy)
			{
				DoUnpop();
			}
			else
			{
				SetUnpopping(1f);
			}
			state = TransitionState.Unpopped;
		}
	}
	#endregion
}
