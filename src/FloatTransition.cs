/*
 * Drives one transform channel between min and max, using an easing curve sampled at a normalized
 * time. The channel is a world position axis, a local rotation axis or a local scale axis. Setup
 * binds the target object and names the entry after the chosen property. Apply and the capture
 * methods dereference gameObject, so Setup must come first. The Buttons attributes pair labels
 * with the methods below them. Those methods copy the object's current value into min or max, or
 * replace the curve with a two-key ease preset.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class FloatTransition {

    [HideInInspector] public string name;
    [HideInInspector] public GameObject gameObject;

	public enum Property {
		Position_x,  Position_y,  Position_z,
		Rotation_x,  Rotation_y,  Rotation_z,
		Scale_x,     Scale_y,     Scale_z
	}
	public Property property;

    [Range(0, 1)] public float timeOffset;
    public float min;
    public float max;
    [Height(80)]public AnimationCurve curve;

    [Buttons(new string[]{"Current to Max", "SetCurrentToMax", "Current to Min", "SetCurrentToMin"})] public Nothing setting;
    /// <summary>
    /// Reads world position but local euler angles and local scale, the same spaces Apply writes.
    /// The captured value is therefore what Apply reproduces when the curve outputs 1.
    /// </summary>
    public void SetCurrentToMax() {
        switch (property) {
            case Property.Position_x: max = gameObject.transform.position.x; break;
            case Property.Position_y: max = gameObject.transform.position.y; break;
            case Property.Position_z: max = gameObject.transform.position.z; break;

            case Property.Rotation_x: max = gameObject.transform.localEulerAngles.x; break;
            case Property.Rotation_y: max = gameObject.transform.localEulerAngles.y; break;
            case Property.Rotation_z: max = gameObject.transform.localEulerAngles.z; break;

            case Property.Scale_x: max = gameObject.transform.localScale.x; break;
            case Property.Scale_y: max = gameObject.transform.localScale.y; break;
            case Property.Scale_z: max = gameObject.transform.localScale.z; break;
        }
    }

    /// <summary>
    /// Mirrors SetCurrentToMax. The value captured here is the one Apply produces when the curve
    /// outputs 0.
    /// </summary>
    public void SetCurrentToMin() {
        switch (property) {
            case Property.Position_x: min = gameObject.transform.position.x; break;
            case Property.Position_y: min = gameObject.transform.position.y; break;
            case Property.Position_z: min = gameObject.transform.position.z; break;

            case Property.Rotation_x: min = gameObject.transform.localEulerAngles.x; break;
            case Property.Rotation_y: min = gameObject.transform.localEulerAngles.y; break;
            case Property.Rotation_z: min = gameObject.transform.localEulerAngles.z; break;

            case Property.Scale_x: min = gameObject.transform.localScale.x; break;
            case Property.Scale_y: min = gameObject.transform.localScale.y; break;
            case Property.Scale_z: min = gameObject.transform.localScale.z; break;
        }
    }

	[Buttons(new string[]{"Ease IN", "SetEaseIN", "Ease OUT", "SetEaseOUT"})] public Nothing curving;
	/// <summary>
	/// Keyframe arguments are time, value, in-tangent and out-tangent. The start key is flat and
	/// the end key has slope 2.5, so the value changes slowly at first and fast near time 1.
	/// </summary>
	public void SetEaseIN() {
		curve = new AnimationCurve ();
		Keyframe leftKeyFrame = new Keyframe(0, 0, 0, 0);
		Keyframe rightKetFrame = new Keyframe(1, 1, 2.5f, 2.5f);
		curve.AddKey (leftKeyFrame);
		curve.AddKey (rightKetFrame);
	}
	/// <summary>
	/// Reverses SetEaseIN. Slope 2.5 at the start and a flat end make the value move fast at first
	/// and settle onto 1.
	/// </summary>
	public void SetEaseOUT() {
		curve = new AnimationCurve ();
		Keyframe leftKeyFrame = new Keyframe(0, 0, 2.5f, 2.5f);
		Keyframe rightKetFrame = new Keyframe(1, 1, 0, 0);
		curve.AddKey (leftKeyFrame);
		curve.AddKey (rightKetFrame);
	}

    public void Apply(float time) {

        time = curve.Evaluate (time);

        // The curve output is used as a fraction of the min..max range and is not clamped. With
        // min 2 and max 6, an output of 0.5 gives 4, while an overshoot of 1.1 gives 6.4.
        float newValue = time * (max - min) + min;

        // Transform vectors are returned by value and cannot be edited in place. Each branch
        // therefore reads the whole vector, passes it through setx, sety or setz with newValue,
        // and assigns the result back.
        switch (this.property) {
		    case Property.Position_x: 
                this.gameObject.transform.position = this.gameObject.transform.position.setx (newValue); 
			    break;
		    case Property.Position_y:
                this.gameObject.transform.position = this.gameObject.transform.position.sety (newValue); 
			    break;
		    case Property.Position_z: 
                this.gameObject.transform.position = this.gameObject.transform.position.setz (newValue);
			    break;

		    case Property.Rotation_x: 
                this.gameObject.transform.localEulerAngles = this.gameObject.transform.localEulerAngles.setx (newValue); 
			    break;
		    case Property.Rotation_y:
                this.gameObject.transform.localEulerAngles = this.gameObject.transform.localEulerAngles.sety (newValue); 
			    break;
		    case Property.Rotation_z: 
                this.gameObject.transform.localEulerAngles = this.gameObject.transform.localEulerAngles.setz (newValue); 
			    break;

		    case Property.Scale_x: 
                this.gameObject.transform.localScale = this.gameObject.transform.localScale.setx (newValue); 
			    break;
		    case Property.Scale_y:
                this.gameObject.transform.localScale = this.gameObject.transform.localScale.sety (newValue); 
			    break;
		    case Property.Scale_z: 
                this.gameObject.transform.localScale = this.gameObject.transform.localScale.setz (newValue); 
			    break;
		}
    }

    /// <summary>
    /// The name is taken from the property at the moment of the call. Changing property later
    /// leaves the old name in place until Setup runs again.
    /// </summary>
    public void Setup(GameObject go) {
        this.name = this.property.ToString();
        this.gameObject = go;
    }
}
