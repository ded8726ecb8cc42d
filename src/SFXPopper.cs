/*
 * Plays a randomly chosen sound effect instead of animating a transform. DoPop and DoUnpop each
 * cancel any pending playback on this component and start a coroutine that waits the direction's
 * delay, staggered by sibling index, then makes a single SFXManager call with that direction's
 * clips and volume. The SetPopping and SetUnpopping overrides do nothing, so there is no per-frame
 * progress. The mirror methods copy settings from one direction to the other, and Swap exchanges
 * them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SFXPopper : BasePopper
{
    [Header("Forward Settings")]
    public float fwDelay;
    public float fwChildDelay;
    public bool fwRandomPitch;
    public List<AudioClip> fwClips;
    [Range(0, 1)] public float fwVolume = 1;
    public bool onAwake, onEnable, skipFirst;
    [Buttons("Mirror from Reverse", "MirrorFromReverse")]
    public Nothing fwButtons;
    
    [Header("Reverse Settings")]
    public float rvDelay;
    public float rvChildDelay;
    public bool rvRandomPitch;
    public List<AudioClip> rvClips;
    [Range(0, 1)] public float rvVolume = 1;
    [Buttons("Mirror from Forward", "MirrorFromForward")]
    public Nothing rvButtons;
    
    [Space(20)]
    [Buttons("Swap forward with backward", "Swap")]
    public Nothing swapButton;

    [Header("State")]
    [ReadOnly]public float time;
    
    public void MirrorFromReverse()
    {
        fwDelay = rvDelay;
        fwChildDelay = rvChildDelay;
        // A new list is built so later edits to one direction's clips do not show up in the other.
        fwClips = new List<AudioClip>(rvClips);
        fwRandomPitch = rvRandomPitch;
        fwVolume = rvVolume;
    }
    
    public void MirrorFromForward()
    {
        rvDelay = fwDelay;
        rvChildDelay = fwChildDelay;
        rvClips = new List<AudioClip>(fwClips);
        rvRandomPitch = fwRandomPitch;
        rvVolume = fwVolume;
    }
    public void Swap()
    {
        var prvDelay = rvDelay;
        var prvChildDelay = rvChildDelay;
        // Swap exchanges the list references, unlike the mirror methods, which copy.
        var prvSfxList = rvClips;
        var prvRandomPitch = rvRandomPitch;
        var prvVolume = rvVolume;
        rvDelay = fwDelay;
        rvChildDelay = fwChildDelay;
        rvClips = fwClips;
        rvRandomPitch = fwRandomPitch;
        rvVolume = fwVolume;
        fwDelay = prvDelay;
        fwChildDelay = prvChildDelay;
        fwClips = prvSfxList;
        fwRandomPitch = prvRandomPitch;
        fwVolume = prvVolume;
    }

    void OnDisable(){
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
        // Cancelling here drops a sound still waiting out its delay, so a pop followed quickly by
        // an unpop plays only the unpop clip.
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
    }

    public override void SetUnpopping(float percent)
    {
    }
    
    IEnumerator popSequence()
    {
        var delay = fwDelay + transform.GetSiblingIndex() * fwChildDelay;
        yield return new WaitForSeconds(delay);
        // fwRandomPitch picks between PlayPitchyRandom and PlayRandom, which takes fixed extra
        // arguments 1 and 0; both receive the whole clip list and the volume.
        if(fwRandomPitch){
            SFXManager.PlayPitchyRandom(fwClips, fwVolume);
        }else{
            SFXManager.PlayRandom(fwClips, fwVolume, 1, 0);
        }
    }
    
    IEnumerator unpopSequence()
    {
        var delay = rvDelay + transform.GetSiblingIndex() * rvChildDelay;
        yield return new WaitForSeconds(delay);
        if(rvRandomPitch){
            SFXManager.PlayPitchyRandom(rvClips, rvVolume);
        }else{
            SFXManager.PlayRandom(rvClips, rvVolume, 1, 0);
        }
    }
}
