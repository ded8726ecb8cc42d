/*
 * Animates the local x position of its transform between editable start and end values, with
 * separate forward (pop) and reverse (unpop) settings. DoPop and DoUnpop each stop whatever
 * sequence is running and start a coroutine. That coroutine waits a delay staggered by sibling
 * index, then advances a time counter each frame and feeds the normalized time to SetPopping or
 * SetUnpopping, which map it through that direction's curve. The inspector buttons copy the
 * current x into a setting, load a setting onto the transform, mirror one direction's endpoints
 * into the other, or swap the two directions. Awake and OnEnable can start the pop automatically,
 * and OnDisable returns x to fwStart.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PositionXPopper2 : BasePopper
{
    [Header("Forward Settings")]
    public AnimationCurve fwCurve;
    public float fwDelay;
    public float fwChildDelay;
    /// <summary>
    /// The wait before animating is fwDelay plus sibling index times fwChildDelay, so with 0.2 and
    /// 0.1 the fourth child (index 3) starts after 0.5 seconds.
    /// </summary>
    public float fwStart, fwEnd, fwDuration;
    /// <summary>
    /// skipFirst suppresses exactly one of Awake or OnEnable, whichever runs first with its trigger
    /// set, and then clears itself.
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

    [Space(20)]
    [Buttons("Swap forward with backward", "Swap")]
    public Nothing swapButton;
    
    [Header("State")]
    [ReadOnly]public float time;
    
    public void FWCopy2Start(){
        fwStart = transform.localPosition.x;
    }
    public void FWCopy2End(){
        fwEnd = transform.localPosition.x;
    }
    public void RVCopy2Start(){
        rvStart = transform.localPosition.x;
    }
    public void RVCopy2End(){
        rvEnd = transform.localPosition.x;
    }
    
    public void FWLoadStart(){
        transform.localPosition = transform.localPosition.setx(fwStart);
    }
    public void FWLoadEnd(){
        transform.localPosition = transform.localPosition.setx(fwEnd);
    }
    public void RVLoadStart(){
        transform.localPosition = transform.localPosition.setx(rvStart);
    }
    public void RVLoadEnd(){
        transform.localPosition = transform.localPosition.setx(rvEnd);
    }

    /// <summary>
    /// Forward then runs from rvEnd to rvStart, retracing the reverse path; curves, delays and
    /// durations are left alone.
    /// </summary>
    public void MirrorFromReverse(){
        fwEnd = rvStart;
        fwStart = rvEnd;
    }
    public void MirrorFromForward(){
        rvEnd = fwStart;
        rvStart = fwEnd;
    }
    public void Swap(){
        // Each reverse value is held in a local first, because the next block overwrites the
        // reverse fields with the forward ones; curves are exchanged as references.
        var prvCurve = rvCurve;
        var prvDelay = rvDelay;
        var prvChildDelay = rvChildDelay;
        var prvStart = rvStart;
        var prvEnd = rvEnd;
        var prvDuration = rvDuration;
        rvCurve = fwCurve;
        rvDelay = fwDelay;
        rvChildDelay = fwChildDelay;
        rvStart = fwStart;
        rvEnd = fwEnd;
        rvDuration = fwDuration;
        fwCurve = prvCurve;
        fwDelay = prvDelay;
        fwChildDelay = prvChildDelay;
        fwStart = prvStart;
        fwEnd = prvEnd;
        fwDuration = prvDuration;
    }
    void OnDisable(){
        // Resetting here means the next enable, and any automatic pop it starts, begins from
        // fwStart even if an unpop left x elsewhere.
        transform.localPosition = transform.localPosition.setx(fwStart);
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
        // Stopping first keeps a pop and an unpop from both writing x in the same frame.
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
        transform.localPosition = transform.localPosition.setx(val);
    }

    public override void SetUnpopping(float percent)
    {
        var val = rvStart.lerp(rvEnd, rvCurve.Evaluate(percent));
        transform.localPosition = transform.localPosition.setx(val);
    }
    
    IEnumerator popSequence()
    {
        SetPopping(0);
        var delay = fwDelay + transform.GetSiblingIndex() * fwChildDelay;
        yield return new WaitForSeconds(delay);
        time = 0;
        // time grows before the curve is sampled, so the last pass can go past 1: duration 0.5,
        // time 0.48 and a 0.03 frame give 1.02.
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
    }
}
