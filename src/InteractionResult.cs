/*
 * Base for interaction results that tracks one of four states. A result starts in the state given
 * to the protected constructor and moves through the setters. No setter returns to DETECTING, so
 * only the constructor can put a result there. HasResults covers ACTIVE and FINISHED; HasEnded
 * covers FINISHED and CANCELED.
 */
using UnityEngine;

public class InteractionResult
{
	public enum State
	{
		DETECTING,
		ACTIVE,
		FINISHED,
		CANCELED
	}

	protected State state;

	protected InteractionResult(State startState)
	{
		state = startState;
	}

	public void SetCanceled()
	{
		state = State.CANCELED;
	}

	public void SetFinished()
	{
		state = State.FINISHED;
	}

	public void SetActive()
	{
		state = State.ACTIVE;
	}

	public bool IsDetecting()
	{
		return state == State.DETECTING;
	}

	public bool IsActive()
	{
		return state == State.ACTIVE;
	}

	public bool IsFinished()
	{
		return state == State.FINISHED;
	}

	public bool IsCanceled()
	{
		return state == State.CANCELED;
	}

	public bool HasResults()
	{
		return IsActive() || IsFinished();
	}

	public bool HasEnded()
	{
		return IsCanceled() || IsFinished();
	}
}
