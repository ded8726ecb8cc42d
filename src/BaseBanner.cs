/*
 * Drives a pooled banner that follows a ghost Transform on screen. SetupBase resets the flags and
 * schedules a one-frame teleport next to the ghost. Update then moves the banner toward the ghost
 * at a fixed speed, waiting a random delay before each new move and shaking when a move starts or
 * stops. RemoveBanner starts the exit transitions, and PoolBanner returns the ghost and the banner
 * to the pool and unregisters the banner from PlayFieldUI.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BaseBanner : MonoBehaviour
{
    [Header("Display State")]
    public bool displayed = false;
    public bool removing = false;
    public bool removed = false;
    
    [Header("Ghost State")]
    public Transform ghost;
    [ReadOnly] public float nextMoveDelay;
    [ReadOnly] public bool moving;
    /// <summary>
    /// Set by SetupBase so the first Update after setup places the banner at the ghost's position
    /// plus teleportOffset, instead of sliding it in from wherever the pooled object was left.
    /// </summary>
    [ReadOnly] public bool teleportNextFrame;
    [ReadOnly] public Vector3 teleportOffset;
    
    [Header("Ghost Settings")]
    public float speed = 3.0f;
    public float maxMoveDelay = 0.4f;

    public void Shake()
    {
        Transition.Pop(this, "shake");
    }
    
    public void SetupBase(Transform ghost)
    {
        Transition.PopStart(this, "display");
        this.ghost = ghost;
        // A 1.5-unit offset on x means the banner appears beside the ghost and then slides onto
        // it.
        teleportNextFrame = true;
        teleportOffset = new Vector3(1.5f, 0,0);
        nextMoveDelay = Randomg.Range(maxMoveDelay);
        displayed = false;
        removing = false;
        removed = false;
    }
    
    public void ShowBanner()
    {
        Transition.Pop(this, "display");
        displayed = true;
        
    }
    
    public void HideBanner()
    {
        Transition.Unpop(this, "display");
        displayed = false;
    }
    
    public void RemoveBanner()
    {
        removing = true;
        
        Shake();
        Transition.Unpop(this, "display");
        Transition.Unpop(this, "pool");
    }

    public void PoolBanner()
    {
        removed = true;

        // need to end shake 'cause placing otherwise removes display and moves
        Transition.PopEnd(this, "shake"); 
        Transition.PopStart(this, "display");
        Pool.put(ghost);
        Pool.put(this);
        PlayFieldUI.Get().RemoveBanner(this);
    }

    private void Update()
    {
        if (!ghost) return;
        
        
        // banner is teleported to ghost on this frame
        if (teleportNextFrame)
        {
            transform.position = ghost.position + teleportOffset;
            teleportNextFrame = false;
            // With a nonzero offset this is true, so the slide onto the ghost starts on the next
            // frame without waiting for the delay or triggering the start shake.
            moving = transform.position != ghost.position;
            
            // end shake if it isn't before teleport
            Transition.PopEnd(this, "shake"); 
            
            return;
        }
        
        // move
        if (transform.position != ghost.position)
        {
            // start move
            if (!moving)
            {
                // wait for delay to pass
                if (nextMoveDelay > 0.0f)
                {
                    nextMoveDelay -= Time.deltaTime;
                    return;
                }
                // start movement
                moving = true;
                Shake();
            }
            
            // remaining
            Vector3 direction = ghost.position - transform.position;
            Vector3 movement = (ghost.position - transform.position).normalized * speed * Time.deltaTime;
            
            // continue
            if (movement.magnitude > direction.magnitude)
                transform.position = ghost.position;
            else
                transform.position += movement;
        }
        // stop move
        else if (moving)
        {
            moving = false;
            // A new random delay is drawn on each arrival, so the next move waits again.
            nextMoveDelay = Randomg.Range(maxMoveDelay);
            Shake();
        }
    }
}
