/*
 * Tweens the full local Euler rotation of its transform as a Vector3, with forward and reverse
 * settings, inspector buttons to capture, load, mirror and swap them, and an optional automatic
 * pop on Awake or OnEnable. A pop or unpop stops any running coroutine, waits the direction's
 * delay plus the sibling index times its child delay, then samples the curve each frame with
 * elapsed time over duration and writes the blended angles. OnDisable puts the rotation back to
 * fwStart.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RotationPopper2 : BasePopper
{
    [Header("Forward Settings")]
    public AnimationCurve fwCurve;
    public float fwDelay;
    public float fwChildDelay;
    /// <summary>
    /// Stored as Euler angles in degrees; values captured from the transform come back in the 0 to
    /// 360 range per axis.
    /// </summary>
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
    public AnimationCurve rvCurve;
    public float rvDelay;
    public float rvChildDelay;
    public Vector3 rvStart, rvEnd;
    public float rvDuration;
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
        fwStart = transform.localEulerAngles;
    }
    public void FWCopy2End(){
        fwEnd = transform.localEulerAngles;
    }
    public void RVCopy2Start(){
        rvStart = transform.localEulerAngles;
    }
    public void RVCopy2End(){
        rvEnd = transform.localEulerAngles;
    }
    
    public void FWLoadStart(){
        transform.localEulerAngles = fwStart;
    }
    public void FWLoadEnd(){
        transform.localEulerAngles = fwEnd;
    }
    public void RVLoadStart(){
        transform.localEulerAngles = rvStart;
    }
    public void RVLoadEnd(){
        transform.localEulerAngles = rvEnd;
    }

    public void MirrorFromReverse(){
        fwEnd = rvStart;
        fwStart = rvEnd;
    }
    public void MirrorFromForward(){
        rvEnd = fwStart;
        rvStart = fwEnd;
    }
    /// <summary>
    /// Exchanges every forward setting with its reverse counterpart; onAwake, onEnable and
    /// skipFirst are not touched.
    /// </summary>
    public void Swap(){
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
        // Resetting here means a re-enabled object begins from fwStart even if a reverse left it
        // elsewhere.
        transform.localEulerAngles = fwStart;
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
        // StopAllCoroutines ends every coroutine started on this component, not only the previous
        // pop.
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
        // The curve value is the blend factor for fwStart.lerp(fwEnd, ...), and the result is
        // assigned as Euler angles, so the blending works on the angle numbers rather than on
        // rotations.
        var val = fwStart.lerp(fwEnd, fwCurve.Evaluate(percent));
        transform.localEulerAngles = val;
    }

    public override void SetUnpopping(float percent)
    {
        var val = rvStart.lerp(rvEnd, rvCurve.Evaluate(percent));
        transform.localEulerAngles = val;
    }

    IEnumerator popSequence()
    {
        SetPopping(0);
        var delay = fwDelay + transform.GetSiblingIndex() * fwChildDelay;
        yield return new WaitForSeconds(delay);
        time = 0;
        // With fwDuration 0 the loop still runs once, and the progress passed on is positive
        // infinity because time/0 in float arithmetic gives infinity; what the curve returns there
        // decides the final pose.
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
