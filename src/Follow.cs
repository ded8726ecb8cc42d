/*
 * Each LateUpdate moves the object to toFollow's position plus an offset, optionally keeping any
 * of its own axes and copying the target's rotation; enabling and disabling also snap it once.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Follow : MonoBehaviour {
	public Transform toFollow;
	public Vector3 offset;

	public bool followX = true;
	public bool followY = true;
	public bool followZ = true;
	public bool followRotation = true;

	private void OnEnable(){
		LateUpdate();
	}

	private void OnDisable(){
		LateUpdate();
	}

	private void LateUpdate () {
		if(toFollow == null){
			return;
		}
		// The offset is carried into world space by the parent's rotation and scale, so this
		// object needs a parent.
		Vector3 v = toFollow.position + transform.parent.TransformVector(offset);
		if(!followX){
			v.x = transform.position.x;
		}
		if(!followY){
			v.y = transform.position.y;
		}
		if(!followZ){
			v.z = transform.position.z;
		}
		transform.position = v;
		if(followRotation){
			transform.rotation = toFollow.rotation;
		}
	}
}
