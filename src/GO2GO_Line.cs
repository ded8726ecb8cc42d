/*
 * Stretches this object into a segment between two points, and does so in the editor too. Each
 * point is a transform's position, or a fixed vector when that transform is unset.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GO2GO_Line : MonoBehaviour
{
    // Properties

    public Transform from;
    public Vector3 fromVector;
    public Transform to;
    public Vector3 toVector;
    public float thickness;
    public bool ignoreZ;

    // Methods

    public void Update() {
        Vector3 pointA = from == null ? fromVector : from.position;
        Vector3 pointB = to == null ? toVector : to.position;

        Vector3 distance = (ignoreZ ? pointB.setz(0) - pointA.setz(0) : pointB - pointA);
        float offsetStart = 0, offsetEnd = 0;

        transform.position = pointA + distance * .5f;
        transform.rotation = Quaternion.LookRotation(Vector3.forward, distance);
        // The rotation puts the y axis along the segment. For example, points (0,0,0) and (0,4,0)
        // with thickness 0.1 under a unit-scale parent give position (0,2,0) and scale (0.1,4,1).
        transform.localScale = new Vector3(thickness, distance.magnitude - offsetStart - offsetEnd, 1).divide(transform.parent.lossyScale);
    }
}
