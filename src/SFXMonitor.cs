/*
 * Watches its AudioSource every frame, reports start, progress and end to an optional
 * ISFXListener, and puts itself back in the pool when the sound stops.
 */
using UnityEngine;

public class SFXMonitor : MonoBehaviour
{
    public ISFXListener listener;
    
    private bool started;
    private bool ended;

    private AudioSource source;

    /// <summary>
    /// Resets the flags so a reused pooled copy reports again.
    /// </summary>
    void OnEnable()
    {
        this.started = false;
        this.ended = false;
    }

    void Awake()
    {
        source = GetComponent<AudioSource>();
    }

    void Update()
    {
        if(!GetComponent<AudioSource>().isPlaying)
        {
            // The ended flag makes OnSFXEnd and Pool.put happen only once per use.
            if(ended) return;
            ended = true;

            if(listener != null) listener.OnSFXEnd(source);
            Pool.put(this);
        }
        else if(listener != null)
        {
            if(!started)
            {
                started = true;
                listener.OnSFXStart(source);
            }
            listener.OnSFXUpdate(source, source.time);
        }
    }
}
