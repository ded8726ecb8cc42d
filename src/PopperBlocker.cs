using UnityEngine;

public class PopperBlocker : MonoBehaviour {
	/// <summary>
	/// When false, the blocker applies only to direct children.
	/// </summary>
	public bool blockParentPops; //If we should block any pops for any parent, or just direct children

	/// <summary>
	/// Counts ancestors, so a root object has depth 0.
	/// </summary>
	public int GetHierarchyDepth(){
		int depth = 0;

		Transform parent = transform.parent;
		while(parent != null){
			parent = parent.parent;
			depth++;
		}

		return depth;
	}
	//Returns true if the given transform is the parent of us in some way
	public bool IsParent(Transform toCheck){
		// The check starts at the parent, so a transform is never counted as its own parent.
		Transform parent = transform.parent;
		while(parent != null){
			if(parent == toCheck){
				return true;
			}
			parent = parent.parent;
		}
		return false;
	}
}
