/// <summary>
/// Three transition states, with None as zero, then Unpopped and Popped.
/// </summary>
public enum TransitionState {
	None = 0,
	Unpopped = 1,
	Popped = 2,
}
