/*
 * Button whose required PlayAudio component receives the clip given to Init.
 */
using UnityEngine;

[RequireComponent(typeof(PlayAudio))]
public class AudioButton : ContentButton
{
    public void Init(AudioClip clip)
    {
        GetComponent<PlayAudio>().clip = clip;
    }
}
