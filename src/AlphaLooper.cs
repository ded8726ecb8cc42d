using UnityEngine;
using UnityEngine.UI;

public class AlphaLooper : BaseLooper {
    // Properties

    public AnimationCurve alphaCurve;
    [Header("References")]
    public Image image;
    public CanvasGroup canvasGroup;

    [Header("Settings")]
    // The value for alpha when at the *high* point in alphaCurve during runtime
    public float maxAlpha = 1;
    // The value for alpha when at the *low* point in alphaCurve during runtime
    public float minAlpha = 1;

    // Methods (BaseLooper)

    public override void OnUpdate(float time) {
        if(image) {
            // For example, minAlpha 0.2, maxAlpha 1 and a curve value of 0.5 give 0.2 + 0.8 × 0.5
            // = 0.6. With both defaults at 1, the curve has no effect.
            image.color = image.color.seta(minAlpha + (maxAlpha - minAlpha) * alphaCurve.Evaluate(time));
        }
        if(canvasGroup) {
            canvasGroup.alpha = (minAlpha + (maxAlpha - minAlpha) * alphaCurve.Evaluate(time));
        }
    }

    public override void OnStart() {
    }

    public override void OnEnd() {
    }
}
