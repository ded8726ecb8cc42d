/*
 * Runs the same pop and unpop scheme as the x-position popper, driving the local z Euler angle
 * instead, and has no swap button. Each coroutine waits a sibling-staggered delay, then advances
 * time per frame and passes the normalized progress through its direction's curve to set z; DoPop
 * and DoUnpop cancel the running sequence before starting theirs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Rotation2DPopper2 : BasePopper
{
    [Header("Forward Settings")]
    public AnimationCurve fwCurve;
    public float fwDelay;
    public float fwChildDelay;
    public float fwStart, fwEnd, fwDuration;
    /// <summary>
    /// If onAwake, onEnable and skipFirst are all set, Awake clears skipFirst and returns, so
    /// OnEnable still pops on the first activation.
    /// </summary>
    public bool onAwake, onEnable, skipFirst;
    [Buttons("Copy to Start", "FWCopy2Start", "Copy to End", "FWCopy2End")]
    public Nothing fwButtonsCopy;
    [Buttons("Load Start", "FWLoadStart", "Load End", "FWLoadEnd")]
    public Nothing fwButtonsLoad;
    [Buttons("Mirror from Reverse", "MirrorFromReverse")]
    public Nothing fwButtonsMirror;
    
    
    [Header("Reverse Settings")]
    public AnimationCurve rvCurve;
    public float rvDelay;
    public float rvChildDelay;
    public float rvStart, rvEnd, rvDuration;
    [Buttons("Copy to Start", "RVCopy2Start", "Copy to End", "RVCopy2End")]
    public Nothing rvButtonsCopy;
    [Buttons("Load Start", "RVLoadStart", "Load End", "RVLoadEnd")]
    public Nothing rvButtonsLoad;
    [Buttons("Mirror from Forward", "MirrorFromForward")]
    public Nothing rvButtonsMirror;

    [Header("State")]
    [ReadOnly]public float time;

    public void FWCopy2Start(){
        // localEulerAngles reads back within 0 to 360, so a pose shown in the inspector as -30 is
        // stored as 330, and a lerp from 330 to 0 then turns almost a full circle.
        fwStart = transform.localEulerAngles.z;
    }
    public void FWCopy2End(){
        fwEnd = transform.localEulerAngles.z;
    }
    public void RVCopy2Start(){
        rvStart = transform.localEulerAngles.z;
    }
    public void RVCopy2End(){
        rvEnd = transform.localEulerAngles.z;
    }
    
    public void FWLoadStart(){
        transform.localEulerAngles = transform.localEulerAngles.setz(fwStart);
    }
    public void FWLoadEnd(){
        transform.localEulerAngles = transform.localEulerAngles.setz(fwEnd);
    }
    public void RVLoadStart(){
        transform.localEulerAngles = transform.localEulerAngles.setz(rvStart);
    }
    public void RVLoadEnd(){
        transform.localEulerAngles = transform.localEulerAngles.setz(rvEnd);
    }

    public void MirrorFromReverse(){
        fwEnd = rvStart;
        fwStart = rvEnd;
    }
    public void MirrorFromForward(){
        rvEnd = fwStart;
        rvStart = fwEnd;
    }
    
    void OnDisable(){
        transform.localEulerAngles = transform.localEulerAngles.setz(fwStart);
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
        StopAllCoroutines();
        StartCoroutine(popSequence());
    }
    
    public override void DoUnpop()
    {
        StopAllCoroutines();
        StartCoroutine(unpopSequence());
    }

    public override void SetPopping(float percent)
    {
        var val = fwStart.lerp(fwEnd, fwCurve.Evaluate(percent));
        transform.localEulerAngles = transform.localEulerAngles.setz(val);
    }

    public override void SetUnpopping(float percent)
    {
        var val = rvStart.lerp(rvEnd, rvCurve.Evaluate(percent));
        transform.localEulerAngles = transform.localEulerAngles.setz(val);
    }

    IEnumerator popSequence()
    {
        SetPopping(0);
        var delay = fwDelay + transform.GetSiblingIndex() * fwChildDelay;
        // The object holds the curve's start angle during the delay because SetPopping(0) ran
        // before it.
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
        // Unlike the pop, no SetUnpopping(0) runs first, so z stays where it is during the reverse
        // delay and jumps to the curve's early value on the first frame.
        var delay = rvDelay + transform.GetSiblingIndex() * rvChildDelay;
        yield return new WaitForSeconds(delay);
        time = rvDuration;
        while (time >= 0)
        {
            time -= Time.deltaTime;
            // time counts down from rvDuration and is decremented before sampling, so progress
            // starts at one frame's share (deltaTime/rvDuration) and ends slightly above 1 once
            // time drops below 0.
            SetUnpopping((rvDuration-time)/rvDuration);
            yield return null;
        }
    }
}
