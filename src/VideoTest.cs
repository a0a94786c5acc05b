/*
 * Test behaviour that on start plays a video from the path URL through the VideoPlayer on the same
 * object, sending its single audio track to the AudioSource on that object; PlayClip sets up a
 * clip-source variant with the same audio routing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;

public class VideoTest : MonoBehaviour
{
	private VideoPlayer _video;
    private AudioSource _audio;

    public string path = "file://C:/Development/Projects/[Project] Evvaza China SOURCES/Hand - 15562.mp4";
    
    private void Start () 
    {
        StartCoroutine(PlayURL());
    }
    
    private void PlayClip()
    {
        _video = GetComponent<VideoPlayer>();
        _audio = GetComponent<AudioSource>();

        _video.source = VideoSource.VideoClip;
        _video.audioOutputMode = VideoAudioOutputMode.AudioSource;
        _video.SetTargetAudioSource(0, _audio);
        _video.Play();
    }

    private IEnumerator PlayURL()
    {
        _video = GetComponent<VideoPlayer>();
        _audio = GetComponent<AudioSource>();

        _video.source = VideoSource.Url;
        _video.url = path;
        _video.controlledAudioTrackCount = 1;
        _video.audioOutputMode = VideoAudioOutputMode.AudioSource;
        _video.SetTargetAudioSource(0, _audio);

        yield return new WaitForEndOfFrame();

        // Play is called only after Prepare finishes, which is checked once per frame.
        _video.Prepare();
        while (!_video.isPrepared)
            yield return null;

        _video.Play();
    }

	private void Update () 
    {
		
	}
}
