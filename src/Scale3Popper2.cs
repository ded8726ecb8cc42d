/*
 * Tweens the local scale as a full Vector3 between forward and reverse endpoint pairs, with
 * buttons to capture, load and mirror them. Each direction can be turned off with enableForward or
 * enableReverse. The reverse sequence snaps to its start scale, waits its staggered delay and
 * plays its curve. It can then deactivate the GameObject, which runs OnDisable and resets the
 * scale to fwStart.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Scale3Popper2 : BasePopper
{
    [Header("Forward Settings")]
    public bool enableForward = true;
    public AnimationCurve fwScaleCurve;
    public float fwDelay;
    public float fwChildDelay;
    public Vector3 fwStart, fwEnd;
    public float fwDuration;
    public bool onAwake, onEnable, skipFirst;
    [Buttons("Copy to Start", "FWCopy2Start", "Copy to End", "FWCopy2End")]
    public Nothing fwButtonsCopy;
    [Buttons("Load Start", "FWLoadStart", "Load End", "FWLoadEnd")]
    public Nothing fwButtonsLoad;
    [Buttons("Mirror from Reverse", "MirrorFromReverse")]
    public Nothing fwButtonsMirror;
    
    
    [Header("Reverse Settings")]
    public bool enableReverse = true;
    public AnimationCurve rvScaleCurve;
    public float rvDelay;
    public float rvChildDelay;
    public Vector3 rvStart, rvEnd;
    public float rvDuration;
    /// <summary>
    /// Deactivating at the end fires OnDisable, so the object is left at fwStart scale rather than
    /// rvEnd, ready for the next enable.
    /// </summary>
    public bool rvDisableOnEnd;
    [Buttons("Copy to Start", "RVCopy2Start", "Copy to End", "RVCopy2End")]
    public Nothing rvButtonsCopy;
    [Buttons("Load Start", "RVLoadStart", "Load End", "RVLoadEnd")]
    public Nothing rvButtonsLoad;
    [Buttons("Mirror from Forward", "MirrorFromForward")]
    public Nothing rvButtonsMirror;
    
    [Header("State")]
    [ReadOnly]public float time;

    public void FWCopy2Start(){
        fwStart = transform.localScale;
    }
    public void FWCopy2End(){
        fwEnd = transform.localScale;
    }
    public void RVCopy2Start(){
        rvStart = transform.localScale;
    }
    public void RVCopy2End(){
        rvEnd = transform.localScale;
    }
    
    public void FWLoadStart(){
        transform.localScale = fwStart;
    }
    public void FWLoadEnd(){
        transform.localScale = fwEnd;
    }
    public void RVLoadStart(){
        transform.localScale = rvStart;
    }
    public void RVLoadEnd(){
        transform.localScale = rvEnd;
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
        // Assigns fwStart even when enableForward is false.
        transform.localScale = fwStart;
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
        // Returning before StopAllCoroutines means an unpop already running keeps going when the
        // forward direction is off.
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
        var val = fwStart.lerp(fwEnd, fwScaleCurve.Evaluate(percent));
        transform.localScale = val;
    }

    public override void SetUnpopping(float percent)
    {
        var val = rvStart.lerp(rvEnd, rvScaleCurve.Evaluate(percent));
        transform.localScale = val;
    }

    IEnumerator popSequence()
    {
        SetPopping(0);
        // With fwDelay 0 and fwChildDelay 0.05, the third sibling (index 2) waits 0.1 seconds
        // while already held at its curve start scale.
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
        // Snapping to the reverse start before the delay keeps every staggered sibling at the
        // curve's starting pose while it waits; the other transform poppers here skip this step.
        SetUnpopping(0);
        var delay = rvDelay + transform.GetSiblingIndex() * rvChildDelay;
        yield return new WaitForSeconds(delay);
        time = rvDuration;
        while (time >= 0)
        {
            time -= Time.deltaTime;
            SetUnpopping((rvDuration-time)/rvDuration);
            yield return null;
        }
        // Runs only when the loop finishes; a DoPop issued mid-reverse stops the coroutine first,
        // so the object stays active.
        if(rvDisableOnEnd){
            gameObject.SetActive(false);
        }
    }
}
