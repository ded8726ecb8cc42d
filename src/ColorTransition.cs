/*
 * Samples an easing curve at a normalized time, maps the result through a gradient, and writes
 * that color to a sprite or UI text on the object bound by Setup. Setup must run before Apply,
 * which reads gameObject on every call.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class ColorTransition {

    [HideInInspector] public string name;
    [HideInInspector] public GameObject gameObject;

    public enum Property {
        Text_Color, Sprite_Color
    }

    public Property property;
    public Gradient gradient;
    public AnimationCurve curve;

    public void Apply(float time) {

        time = curve.Evaluate (time);

        // The curve can return values outside 0..1, so its output is clamped before the gradient
        // is sampled. For example, 1.2 becomes 1 and picks the gradient's end color.
        Color c = gradient.Evaluate (Mathf.Clamp01(time));

        switch (this.property) {
            case Property.Sprite_Color:
                // If the object has no matching component, the color is dropped without an error.
                SpriteRenderer sr = this.gameObject.GetComponent<SpriteRenderer>();
                if (sr != null) {
                    sr.color = c;
                }
                break;

            case Property.Text_Color:
                Text tx = this.gameObject.GetComponent<Text>();
                if (tx != null) {
                    tx.color = c;
                }
                break;
        }
    }

    public void Setup(GameObject go) {
        this.name = this.property.ToString();
        this.gameObject = go;
    }
}
