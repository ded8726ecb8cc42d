/*
 * Exposes setting the clip, pitch and volume and starting playback on the AudioSource of the same
 * GameObject as public methods. The source is looked up once, in Awake.
 */
using UnityEngine;
using UnityEngine.Events;

public class AudioSourceWrapper : MonoBehaviour
{
    // Properties

    AudioSource source;

    // Events

    void Awake() {
        source = GetComponent<AudioSource>();
    }

    // Methods

    public void SetAudioClip(AudioClip clip) {
        source.clip = clip;
    }

    public void SetPitch(float pitch) {
        source.pitch = pitch;
    }

    public void SetVolume(float volume) {
        source.volume = volume;
    }

    public void Play() {
        source.Play();
    }
}
