/*
 * A scene-wide singleton with two jobs. It holds a library of inspector-edited easing curves, and
 * it offers static helpers that broadcast pop and unpop phases to every IPoppable under a given
 * object. It also runs coroutines that interpolate a value between two endpoints and hand each
 * step to a callback. Each broadcast records its context transform and label in static fields,
 * which IsBlocked and IsTransitionLabelActive read afterwards, so their answers depend on which
 * broadcast ran last. Only isDebug checks Transition.Get() for null; the curve lookups, Animate
 * and Stop use the instance directly.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Transition: SingletonBehaviour<Transition> {
    /// <summary>
    /// Holds the label passed to the most recent pop or unpop broadcast. It stays null until the
    /// first broadcast.
    /// </summary>
    public static string activeTransitionLabel { get; private set;}
    /// <summary>
    /// Holds the context transform of the most recent broadcast, which IsBlocked tests blockers
    /// against. It stays null until the first broadcast.
    /// </summary>
    private static Transform activeTransform;

    [Header("Settings")]
    public bool debug;

    [Header("Linear")]
    [Height(50)]public AnimationCurve Linear;

    [Header("Ease Simple")]
    [Height(50)]public AnimationCurve EaseIn;
    [Height(50)]public AnimationCurve EaseOut;
    [Height(50)]public AnimationCurve EaseInOut;

    [Header("Ease Strong")]
    [Height(50)]public AnimationCurve EaseInStrong;
    [Height(50)]public AnimationCurve EaseOutStrong;
    [Height(50)]public AnimationCurve EaseInOutStrong;

    [Header("Ease Reflex")]
    [Height(50)]public AnimationCurve EaseInReflex;
    [Height(50)]public AnimationCurve EaseOutReflex;
    [Height(50)]public AnimationCurve EaseInOutReflex;

    [Header("Ease Strong Reflex")]
    [Height(50)]public AnimationCurve EaseInStrongReflex;
    [Height(50)]public AnimationCurve EaseOutStrongReflex;
    [Height(50)]public AnimationCurve EaseInOutStrongReflex;

    [Header("Ease Elastic")]
    [Height(50)]public AnimationCurve EaseInElastic;
    [Height(50)]public AnimationCurve EaseOutElastic;
    [Height(50)]public AnimationCurve EaseInOutElastic;

    /// <summary>
    /// Returns false when no instance is available, so broadcasts still work, without logging, in
    /// that case.
    /// </summary>
    private static bool isDebug {
        get { 
            if (Transition.Get () == null) {
                return false;
            }
            return Transition.Get ().debug;
        }
    }

    /// <summary>
    /// These are empty overrides of the base-class hooks, so nothing runs for them here.
    /// </summary>
    protected override void OnDestroying() {}
    protected override void OnEnabling() {}
    protected override void OnInitialize() {}

    /// <summary>
    /// Returns a fresh copy of the curve for the requested type, so a caller that edits the result
    /// does not alter the inspector curves shared by all callers. Any value without a case falls
    /// back to a copy of Linear.
    /// </summary>
    public static AnimationCurve GetAnimationCurveCopy(AnimationType type ) {

        switch (type) {
            case AnimationType.Linear:  
                return CopyCurve (Transition.Get ().Linear);

            case AnimationType.EaseIn:
                return CopyCurve (Transition.Get ().EaseIn);
            case AnimationType.EaseOut:
                return CopyCurve (Transition.Get ().EaseOut);
            case AnimationType.EaseInOut:
                return CopyCurve (Transition.Get ().EaseInOut);

            case AnimationType.EaseInStrong:
                return CopyCurve (Transition.Get ().EaseInStrong);
            case AnimationType.EaseOutStrong:
                return CopyCurve (Transition.Get ().EaseOutStrong);
            case AnimationType.EaseInOutStrong:
                return CopyCurve (Transition.Get ().EaseInOutStrong);

            case AnimationType.EaseInReflex:
                return CopyCurve (Transition.Get ().EaseInReflex);
            case AnimationType.EaseOutReflex: 
                return CopyCurve (Transition.Get ().EaseOutReflex);
            case AnimationType.EaseInOutReflex: 
                return CopyCurve (Transition.Get ().EaseInOutReflex);

            case AnimationType.EaseInStrongReflex:
                return CopyCurve (Transition.Get ().EaseInStrongReflex);
            case AnimationType.EaseOutStrongReflex:
                return CopyCurve (Transition.Get ().EaseOutStrongReflex);
            case AnimationType.EaseInOutStrongReflex:
                return CopyCurve (Transition.Get ().EaseInOutStrongReflex);

            case AnimationType.EaseInElastic:
                return CopyCurve (Transition.Get ().EaseInElastic);
            case AnimationType.EaseOutElastic:
                return CopyCurve (Transition.Get ().EaseOutElastic);
            case AnimationType.EaseInOutElastic:
                return CopyCurve (Transition.Get ().EaseInOutElastic);
        }
        return CopyCurve (Transition.Get ().Linear);
    }

    /// <summary>
    /// Keyframe is a struct, so the new curve shares no key data with the source. The wrap modes
    /// are copied explicitly so the copy evaluates before 0 and after 1 the same way the source
    /// does.
    /// </summary>
    public static AnimationCurve CopyCurve(AnimationCurve ac) {
        return new AnimationCurve (ac.keys) {
            postWrapMode = ac.postWrapMode,
            preWrapMode = ac.preWrapMode,
        };
    }

    /// <summary>
    /// Compares by string equality against the label of the most recent broadcast. Before any
    /// broadcast the stored label is null, so only a null query matches then.
    /// </summary>
    public static bool IsTransitionLabelActive(string transitionLabel) {
        return Transition.activeTransitionLabel == transitionLabel;
    }

    /// <summary>
    /// The Activate and Deactivate helpers call SetActive only when the object's own activeSelf
    /// flag differs. activeSelf ignores the parents, so an activated object still stays hidden if a
    /// parent is inactive.
    /// </summary>
    public static void Activate(GameObject go) {
        if (! go.activeSelf) {
            go.SetActive (true);
        }
    }
    public static void Activate(Component component) {
        if (! component.gameObject.activeSelf) {
            component.gameObject.SetActive (true);
        }
    }

    public static void Deactivate(GameObject go) {
        if (go.activeSelf) {
            go.SetActive (false);
        }
    }
    public static void Deactivate(Component component) {
        if (component.gameObject.activeSelf) {
            component.gameObject.SetActive (false);
        }
    }

    /// <summary>
    /// Reports a block only when the blocker exists, has blockParentPops set, and its IsParent
    /// check passes for the transform of the most recent broadcast.
    /// </summary>
    public static bool IsBlocked(PopperBlocker blocker) {
        if (blocker == null) {
            return false;
        }
        if (! blocker.blockParentPops) {
            return false;
        }
        return blocker.IsParent (Transition.activeTransform);
    }

    /// <summary>
    /// Stores the context and label before collecting poppables. Any IsBlocked or
    /// IsTransitionLabelActive call made while the poppables run therefore sees this broadcast.
    /// </summary>
    public static void Pop(GameObject context, string transitionLabel = "") {

        // The check uses Unity's overloaded equality, so a destroyed object returns early just
        // like null. An early return leaves both shared fields unchanged.
        if (context == null) {
            return;
        } else if (isDebug) {
            Debug.Log ("Transition.Pop(" + context.name + ", " + transitionLabel + ")");
        }

        Transition.activeTransform = context.transform;
        Transition.activeTransitionLabel = transitionLabel;

        // The search includes components on context itself and skips inactive children by default.
        // The array is gathered before the loop, so an object that a poppable activates during the
        // loop does not receive the call.
        IPoppable[] poppables = context.GetComponentsInChildren<IPoppable>();

        foreach (IPoppable p in poppables) {
            p.Pop();
        }
    }

    /// <summary>
    /// Broadcasts PopEnd before PopStart, so every poppable receives both calls in that order. Both
    /// calls store the same context and label.
    /// </summary>
    public static void PopStartForced(GameObject context, string transitionLabel = "") {
        Transition.PopEnd (context, transitionLabel);
        Transition.PopStart (context, transitionLabel);
    }

    public static void PopStart(GameObject context, string transitionLabel = "") {

        if (context == null) {
            return;
        } else if (isDebug) {
            Debug.Log ("Transition.PopStart(" + context.name + ", " + transitionLabel + ")");
        }

        Transition.activeTransform = context.transform;
        Transition.activeTransitionLabel = transitionLabel;

        IPoppable[] poppables = context.GetComponentsInChildren<IPoppable>();

        foreach (IPoppable p in poppables) {
            p.PopStart();
        }
    }

    /// <summary>
    /// Reverses PopStartForced: PopStart is broadcast first, so PopEnd is the last call each
    /// poppable receives.
    /// </summary>
    public static void PopEndForced(GameObject context, string transitionLabel = "") {
        Transition.PopStart (context, transitionLabel);
        Transition.PopEnd (context, transitionLabel);
    }

    public static void PopEnd(GameObject context, string transitionLabel = "") {

        if (context == null) {
            return;
        } else if (isDebug) {
            Debug.Log ("Transition.PopEnd(" + context.name + ", " + transitionLabel + ")");
        }

        Transition.activeTransform = context.transform;
        Transition.activeTransitionLabel = transitionLabel;

        IPoppable[] poppables = context.GetComponentsInChildren<IPoppable>();

        foreach (IPoppable p in poppables) {
            p.PopEnd();
        }
    }

    /// <summary>
    /// Follows the same pattern as Pop and differs only in which IPoppable method each component
    /// receives.
    /// </summary>
    public static void Unpop(GameObject context, string transitionLabel = "") {

        if (context == null) {
            return;
        } else if (isDebug) {
            Debug.Log ("Transition.Unpop(" + context.name + ", " + transitionLabel + ")");
        }

        Transition.activeTransform = context.transform;
        Transition.activeTransitionLabel = transitionLabel;

        IPoppable[] poppables = context.GetComponentsInChildren<IPoppable>();

        foreach (IPoppable p in poppables) {
            p.Unpop();
        }
    }

    public static void UnpopStart(GameObject context, string transitionLabel = "") {

        if (context == null) {
            return;
        } else if (isDebug) {
            Debug.Log ("Transition.UnpopStart(" + context.name + ", " + transitionLabel + ")");
        }

        Transition.activeTransform = context.transform;
        Transition.activeTransitionLabel = transitionLabel;

        IPoppable[] poppables = context.GetComponentsInChildren<IPoppable>();

        foreach (IPoppable p in poppables) {
            p.UnpopStart();
        }
    }

    public static void UnpopEnd(GameObject context, string transitionLabel = "") {

        if (context == null) {
            return;
        } else if (isDebug) {
            Debug.Log ("Transition.UnpopEnd(" + context.name + ", " + transitionLabel + ")");
        }

        Transition.activeTransform = context.transform;
        Transition.activeTransitionLabel = transitionLabel;

        IPoppable[] poppables = context.GetComponentsInChildren<IPoppable>();

        foreach (IPoppable p in poppables) {
            p.UnpopEnd();
        }
    }

    /// <summary>
    /// The Component overloads repeat the GameObject versions. context.transform and
    /// GetComponentsInChildren resolve through the component's GameObject, so passing a component
    /// acts on its whole object and children.
    /// </summary>
    public static void Pop(Component context, string transitionLabel = "") {

        if (context == null) {
            return;
        } else if (isDebug) {
            Debug.Log ("Transition.Pop(" + context.name + ", " + transitionLabel + ")");
        }

        Transition.activeTransform = context.transform;
        Transition.activeTransitionLabel = transitionLabel;

        IPoppable[] poppables = context.GetComponentsInChildren<IPoppable>();

        foreach (IPoppable p in poppables) {
            p.Pop();
        }
    }

    /// <summary>
    /// Uses the same PopEnd then PopStart order as the GameObject overload.
    /// </summary>
    public static void PopStartForced(Component context, string transitionLabel = "") {
        Transition.PopEnd (context, transitionLabel);
        Transition.PopStart (context, transitionLabel);
    }

    public static void PopStart(Component context, string transitionLabel = "") {

        if (context == null) {
            return;
        } else if (isDebug) {
            Debug.Log ("Transition.PopStart(" + context.name + ", " + transitionLabel + ")");
        }

        Transition.activeTransform = context.transform;
        Transition.activeTransitionLabel = transitionLabel;

        IPoppable[] poppables = context.GetComponentsInChildren<IPoppable>();

        foreach (IPoppable p in poppables) {
            p.PopStart();
        }
    }

    /// <summary>
    /// Uses the same PopStart then PopEnd order as the GameObject overload.
    /// </summary>
    public static void PopEndForced(Component context, string transitionLabel = "") {
        Transition.PopStart (context, transitionLabel);
        Transition.PopEnd (context, transitionLabel);
    }

    public static void PopEnd(Component context, string transitionLabel = "") {

        if (context == null) {
            return;
        } else if (isDebug) {
            Debug.Log ("Transition.PopEnd(" + context.name + ", " + transitionLabel + ")");
        }

        Transition.activeTransform = context.transform;
        Transition.activeTransitionLabel = transitionLabel;

        IPoppable[] poppables = context.GetComponentsInChildren<IPoppable>();

        foreach (IPoppable p in poppables) {
            p.PopEnd();
        }
    }

    public static void Unpop(Component context, string transitionLabel = "") {

        if (context == null) {
            return;
        } else if (isDebug) {
            Debug.Log ("Transition.Unpop(" + context.name + ", " + transitionLabel + ")");
        }

        Transition.activeTransform = context.transform;
        Transition.activeTransitionLabel = transitionLabel;

        IPoppable[] poppables = context.GetComponentsInChildren<IPoppable>();

        foreach (IPoppable p in poppables) {
            p.Unpop();
        }
    }

    public static void UnpopStart(Component context, string transitionLabel = "") {

        if (context == null) {
            return;
        } else if (isDebug) {
            Debug.Log ("Transition.UnpopStart(" + context.name + ", " + transitionLabel + ")");
        }

        Transition.activeTransform = context.transform;
        Transition.activeTransitionLabel = transitionLabel;

        IPoppable[] poppables = context.GetComponentsInChildren<IPoppable>();

        foreach (IPoppable p in poppables) {
            p.UnpopStart();
        }
    }

    public static void UnpopEnd(Component context, string transitionLabel = "") {

        if (context == null) {
            return;
        } else if (isDebug) {
            Debug.Log ("Transition.UnpopEnd(" + context.name + ", " + transitionLabel + ")");
        }

        Transition.activeTransform = context.transform;
        Transition.activeTransitionLabel = transitionLabel;

        IPoppable[] poppables = context.GetComponentsInChildren<IPoppable>();

        foreach (IPoppable p in poppables) {
            p.UnpopEnd();
        }
    }



    /// <summary>
    /// Every Animate call starts its coroutine on the singleton, so the handle must be stopped
    /// there too. Stopping skips the coroutine's final valueSetter call, leaving the value wherever
    /// the last frame put it.
    /// </summary>
    public static void Stop(Coroutine coroutine) {
        Transition.Get().StopCoroutine (coroutine);
    }




    /// <summary>
    /// The coroutine runs on the singleton rather than on the caller, so disabling the caller's
    /// object does not stop it. Keep the returned handle to pass to Stop.
    /// </summary>
    public static Coroutine Animate(float min, float max, AnimationCurve curve, float duration, Action<float> valueSetter) {
        return Transition.Get().StartCoroutine( Transition.Get().AnimateCoroutine(min, max, curve, duration, valueSetter) );
    }

    /// <summary>
    /// The AnimationType overloads animate with a private copy of the library curve, so the shared
    /// curve is never touched.
    /// </summary>
    public static Coroutine Animate(float min, float max, AnimationType animationType, float duration, Action<float> valueSetter) {
        return Transition.Get().StartCoroutine( Transition.Get().AnimateCoroutine(min, max, Transition.GetAnimationCurveCopy(animationType), duration, valueSetter) );
    }

    /// <summary>
    /// Sends the curve value at 0 at once, then one value per frame as percent grows by deltaTime
    /// divided by duration. For example, a 0.5 second duration at 60 fps adds about 0.033 per frame
    /// and finishes after roughly 30 frames. The last loop step can evaluate slightly past 1, where
    /// the curve's wrap mode applies. A closing call at exactly 1 follows, so the final value is
    /// exact. A duration of zero or less skips the loop and sends only that closing value.
    /// </summary>
    IEnumerator AnimateCoroutine(float min, float max, AnimationCurve curve, float duration, Action<float> valueSetter) {

        float diff = max - min;

        if (duration > 0) {
            float percent = 0;
            float percentPerSecond = 1 / duration;
            valueSetter(min + diff * curve.Evaluate(0));

            while (percent < 1) {
                yield return null;
                percent += Time.deltaTime * percentPerSecond;
                valueSetter(min + diff * curve.Evaluate(percent));
            }    
        } 

        valueSetter(min + diff * curve.Evaluate(1));
    }



    public static Coroutine Animate(int min, int max, AnimationCurve curve, float duration, Action<int> valueSetter) {
        return Transition.Get().StartCoroutine( Transition.Get().AnimateCoroutine(min, max, curve, duration, valueSetter) );
    }

    public static Coroutine Animate(int min, int max, AnimationType animationType, float duration, Action<int> valueSetter) {
        return Transition.Get().StartCoroutine( Transition.Get().AnimateCoroutine(min, max, Transition.GetAnimationCurveCopy(animationType), duration, valueSetter) );
    }

    IEnumerator AnimateCoroutine(int min, int max, AnimationCurve curve, float duration, Action<int> valueSetter) {

        // diff is an int, so endpoints more than int.MaxValue apart make the subtraction wrap
        // around.
        int diff = max - min;

        if (duration > 0) {
            float percent = 0;
            float percentPerSecond = 1 / duration;
            // The scaled fraction is converted by PrimitiveExtenstion.roundInt before it is added
            // to min, so every value sent is an int step from min. Timing matches the float
            // version.
            valueSetter(min + PrimitiveExtenstion.roundInt (diff * curve.Evaluate(0)));

            while (percent < 1) {
                yield return null;
                percent += Time.deltaTime * percentPerSecond;
                valueSetter(min + PrimitiveExtenstion.roundInt (diff * curve.Evaluate(percent)));
            }    
        }

        valueSetter(min + PrimitiveExtenstion.roundInt (diff * curve.Evaluate(1)));
    }




    public static Coroutine Animate(Vector2 min, Vector2 max, AnimationCurve curve, float duration, Action<Vector2> valueSetter) {
        return Transition.Get().StartCoroutine( Transition.Get().AnimateCoroutine(min, max, curve, duration, valueSetter) );
    }

    public static Coroutine Animate(Vector2 min, Vector2 max, AnimationType animationType, float duration, Action<Vector2> valueSetter) {
        return Transition.Get().StartCoroutine( Transition.Get().AnimateCoroutine(min, max, Transition.GetAnimationCurveCopy(animationType), duration, valueSetter) );
    }

    /// <summary>
    /// One curve value scales the whole difference vector, so both components move together along
    /// the line from min to max. Timing matches the float version.
    /// </summary>
    IEnumerator AnimateCoroutine(Vector2 min, Vector2 max, AnimationCurve curve, float duration, Action<Vector2> valueSetter) {

        Vector2 diff = max - min;

        if (duration > 0) {
            float percent = 0;
            float percentPerSecond = 1 / duration;
            valueSetter(min + diff * curve.Evaluate(0));

            while (percent < 1) {
                yield return null;
                percent += Time.deltaTime * percentPerSecond;
                valueSetter(min + diff * curve.Evaluate(percent));
            }    
        } 

        valueSetter(min + diff * curve.Evaluate(1));
    }




    public static Coroutine Animate(Vector3 min, Vector3 max, AnimationCurve curve, float duration, Action<Vector3> valueSetter) {
        return Transition.Get().StartCoroutine( Transition.Get().AnimateCoroutine(min, max, curve, duration, valueSetter) );
    }

    public static Coroutine Animate(Vector3 min, Vector3 max, AnimationType animationType, float duration, Action<Vector3> valueSetter) {
        return Transition.Get().StartCoroutine( Transition.Get().AnimateCoroutine(min, max, Transition.GetAnimationCurveCopy(animationType), duration, valueSetter) );
    }

    /// <summary>
    /// Behaves like the Vector2 version, with all three components moving together along one line.
    /// </summary>
    IEnumerator AnimateCoroutine(Vector3 min, Vector3 max, AnimationCurve curve, float duration, Action<Vector3> valueSetter) {

        Vector3 diff = max - min;

        if (duration > 0) {
            float percent = 0;
            float percentPerSecond = 1 / duration;
            valueSetter(min + diff * curve.Evaluate(0));

            while (percent < 1) {
                yield return null;
                percent += Time.deltaTime * percentPerSecond;
                valueSetter(min + diff * curve.Evaluate(percent));
            }    
        } 

        valueSetter(min + diff * curve.Evaluate(1));
    }




    public static Coroutine Animate(double min, double max, AnimationCurve curve, float duration, Action<double> valueSetter) {
        return Transition.Get().StartCoroutine( Transition.Get().AnimateCoroutine(min, max, curve, duration, valueSetter) );
    }

    public static Coroutine Animate(double min, double max, AnimationType animationType, float duration, Action<double> valueSetter) {
        return Transition.Get().StartCoroutine( Transition.Get().AnimateCoroutine(min, max, Transition.GetAnimationCurveCopy(animationType), duration, valueSetter) );
    }

    IEnumerator AnimateCoroutine(double min, double max, AnimationCurve curve, float duration, Action<double> valueSetter) {

        // The endpoints and diff are double, but percent and the curve output are float, so each
        // step's fraction carries only float precision.
        double diff = max - min;

        if (duration > 0) {
            float percent = 0;
            float percentPerSecond = 1 / duration;
            valueSetter(min + diff * curve.Evaluate(0));

            while (percent < 1) {
                yield return null;
                percent += Time.deltaTime * percentPerSecond;
                valueSetter(min + diff * curve.Evaluate(percent));
            }    
        } 

        valueSetter(min + diff * curve.Evaluate(1));
    }




    public static Coroutine Animate(Color min, Color max, AnimationCurve curve, float duration, Action<Color> valueSetter) {
        return Transition.Get().StartCoroutine( Transition.Get().AnimateCoroutine(min, max, curve, duration, valueSetter) );
    }

    public static Coroutine Animate(Color min, Color max, AnimationType animationType, float duration, Action<Color> valueSetter) {
        return Transition.Get().StartCoroutine( Transition.Get().AnimateCoroutine(min, max, Transition.GetAnimationCurveCopy(animationType), duration, valueSetter) );
    }

    /// <summary>
    /// Interpolates all four channels, alpha included, with the same curve value. Color arithmetic
    /// is not clamped, so an overshooting curve can send channels outside 0..1.
    /// </summary>
    IEnumerator AnimateCoroutine(Color min, Color max, AnimationCurve curve, float duration, Action<Color> valueSetter) {

        Color diff = max - min;

        if (duration > 0) {
            float percent = 0;
            float percentPerSecond = 1 / duration;
            valueSetter(min + diff * curve.Evaluate(0));

            while (percent < 1) {
                yield return null;
                percent += Time.deltaTime * percentPerSecond;
                valueSetter(min + diff * curve.Evaluate(percent));
            }    
        } 

        valueSetter(min + diff * curve.Evaluate(1));
    }
}
