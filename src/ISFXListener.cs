using UnityEngine;

/// <summary>
/// This interface is used to keep track of some audio source that has been
/// started and it allows to take some action at runtime.
/// </summary>
public interface ISFXListener {

    /// <summary>
    /// Called when an audio has been started.
    /// </summary>
    /// <param name="source">The audio source.</param>
    void OnSFXStart(AudioSource source);

    /// <summary>
    /// This function is called to report the parameter of the currently
    /// running audio.
    /// </summary>
    /// <param name="source">The audio source.</param>
    /// <param name="time">The current play time.</param>
    void OnSFXUpdate(AudioSource source, float time);

    /// <summary>
    /// Called when an audio has been stopped. This call over rules any
    /// <c>OnSFXUpdate</c> that could take place in the same call.
    /// </summary>
    /// <param name="source">The audio source.</param>
    void OnSFXEnd(AudioSource source);
}
