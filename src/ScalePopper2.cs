/*
 * Scales the transform by a single scalar between start and end values, limited per axis by the
 * fwEffect and rvEffect weights. The forward and reverse coroutines follow the staggered delay and
 * per-frame curve pattern, and the reverse one may deactivate the object when done.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScalePopper2 : BasePopper
{
    [Header("Forward Settings")]
    public bool enableForward = true;
    /// <summary>
    /// fwEffect weights each axis: the first term in SetPopping, fwEnd * (Vector3.one - fwEffect),
    /// is zero on axes with weight 1 and fwEnd on axes with weight 0.
    /// </summary>
    public Vector3 fwEffect = Vector3.one;
    public AnimationCurve fwScaleCurve;
    public float fwDelay;
    public float fwChildDelay;
    public float fwStart, fwEnd, fwDuration;
    public bool onAwake, onEnable, skipFirst;
    
    [Header("Reverse Settings")]
    public bool enableReverse = true;
    public Vector3 rvEffect = Vector3.one;
    public AnimationCurve rvScaleCurve;
    public float rvDelay;
    public float rvChildDelay;
    public float rvStart, rvEnd, rvDuration;
    public bool rvDisableOnEnd;
    
    [Header("State")]
    [ReadOnly]public float time;

    void OnDisable(){
        // Resets to a uniform fwStart on all three axes, ignoring fwEffect.
        transform.localScale = Vector3.one * fwStart;
    }
    
    void Awake(){
        if(onAwake && skipFirst){
            skipFirst = false;
            return;
        }
        if(onAwake){
            DoPop();
        }
    }

    void OnEnable(){
        if(onEnable && skipFirst){
            skipFirst = false;
            return;
        }
        if(onEnable){
            DoPop();
        }
    }
    
    public override void DoPop()
    {
        if(!enableForward){
            return;
        }
        StopAllCoroutines();
        StartCoroutine(popSequence());
    }
    
    public override void DoUnpop()
    {
        if(!enableReverse){
            return;
        }
        StopAllCoroutines();
        StartCoroutine(unpopSequence());
    }
    public override void SetPopping(float percent)
    {
        var val = Vector3.one * fwStart.lerp(fwEnd, fwScaleCurve.Evaluate(percent));
        // With fwEffect (1,0,1) and fwEnd 1, the fixed term is (0,1,0), so y holds fwEnd plus
        // whatever val.times(fwEffect) yields on that axis.
        transform.localScale = fwEnd * (Vector3.one - fwEffect) + val.times(fwEffect);
    }

    public override void SetUnpopping(float percent)
    {
        var val = Vector3.one * rvStart.lerp(rvEnd, rvScaleCurve.Evaluate(percent));
        // The reverse holds unaffected axes at rvStart rather than rvEnd.
        transform.localScale = rvStart * (Vector3.one - rvEffect)  + val.times(rvEffect);
    }
    
    IEnumerator popSequence()
    {
        SetPopping(0);
        var delay = fwDelay + transform.GetSiblingIndex() * fwChildDelay;
        yield return new WaitForSeconds(delay);
        time = 0;
        while (time <= fwDuration)
        {
            time += Time.deltaTime;
            SetPopping(time/fwDuration);
            yield return null;
        }
    }
    
    IEnumerator unpopSequence()
    {
        var delay = rvDelay + transform.GetSiblingIndex() * rvChildDelay;
        yield return new WaitForSeconds(delay);
        time = rvDuration;
        while (time >= 0)
        {
            time -= Time.deltaTime;
            SetUnpopping((rvDuration-time)/rvDuration);
            yield return null;
        }
        if(rvDisableOnEnd){
            gameObject.SetActive(false);
        }
    }
}
