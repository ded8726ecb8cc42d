/*
 * Cycles through the children, showing one per timeSlot seconds. The previous child is unpopped,
 * and the new one is activated and popped through Transition.
 */
using UnityEngine;

public class DebugTimedChildPopper : MonoBehaviour
{
	public float timeSlot;

	private float time;
	private int previousIndex = -1;
	
	// Update is called once per frame
	void Update ()
    {
		time += Time.deltaTime;
		
		int childCount = transform.childCount;
		// Example: timeSlot 2 with three children at time 7.5 gives floor(3.75) = 3, and 3 % 3 =
		// 0, which wraps back to the first child. This needs at least one child.
		int index = (time/timeSlot).floorInt()%childCount;

		if(index != previousIndex)
		{
    		// The bounds check skips unpopping when the previous index no longer names an existing
    		// child.
    		if(previousIndex >= 0 && previousIndex < childCount)
		    {
			    Transition.Unpop(transform.GetChild(previousIndex));
		    }
    		
		    Transition.Activate(transform.GetChild(index));
		    Transition.Pop(transform.GetChild(index));
		}
		previousIndex = index;
	}
}
