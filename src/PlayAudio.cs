/*
 * Plays a clip when its object is clicked, coordinating with other players of this type. A click
 * raises the static onPlay event, which every started instance receives. The clicked one starts
 * its clip if idle, and any other instance that is playing stops. If the clicked one is already
 * playing, it restarts only when stopSelf is true.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(AudioSource))]
public class PlayAudio : MonoBehaviour, IPointerClickHandler
{
    public bool stopSelf = false;
    public AudioClip clip;
    public static event Action<PlayAudio> onPlay;

    private AudioSource _source;
    /// <summary>
    /// Looks up the AudioSource once and caches it; RequireComponent keeps one on the object.
    /// </summary>
    private AudioSource source
    {
        get
        {
            if (_source == null)
            {
                _source = GetComponent<AudioSource>();
            }
            return _source;
        }
    }

    public bool interactive = true;

    void Start()
    {
        onPlay += OnPlay;
    }

    private void OnDestroy()
    {
        onPlay -= OnPlay;
    }

    void OnPlay(PlayAudio a)
    {
        if (!source.isPlaying)
        {
            if (a == this) {
                Play();
            }
        } else {
            if (a != this) {
                Stop();
            } else {
                if (stopSelf) {
                    Stop();
                    Play();
                }
            }
        }
    }

    public void Play()
    {
        source.clip = clip;
        source.Play();
    }
    
    public void Stop()
    {
        source.Stop();
    }

    public void OnPointerClick(PointerEventData e)
    {
        if (interactive) {
            if (onPlay != null) onPlay(this);
        }
    }
}
