/*
 * Test scene driver for video and animation playback. Start hides the display and buttons,
 * collects the video names from VideoManager's players and asks ResourceManager for those assets.
 * It then activates the VideoManager and checks each frame until it reports prepared, and only
 * then shows the controls. The public methods serve as UI button targets: play an animation by
 * index, reload the scene, or delete the downloaded copy of videoName.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class TestMono : MonoBehaviour
{
    public PlayAudio playAudio;
    
    public string videoName;
    public VideoPlayer player;

    public GameObject display;
    public GameObject buttons;

    public Text statusText;

    public List<string> animationIDs;
    public List<VideoPartSettings> videoParts;

    public VideoManager videoManager;
    public AnimationManager animationManager;
    private int _currentAnim = 0;

    public bool setFrame = false;
    public int frame = 0;

    private void OnValidate() 
    {
        // Runs in the editor whenever a field changes while setFrame is ticked; calling Play and
        // then Pause moves the player to the chosen frame and leaves it paused.
        if( setFrame )
        {
            frame = Math.Max(0, frame);
            Debug.LogError(player.frameCount);
            player.frame = frame;
            player.Play();
            player.Pause();
        }
    }

	private void Start ()
    {
        display.SetActive(false);
        buttons.SetActive(false);

        statusText.text = "Loading...";

        List<string> names = new List<string>();
        foreach( var vp in videoManager.videoPlayers )
        {
            // Stops at the first player with an empty name, so players after it are not loaded.
            if( string.IsNullOrEmpty(vp.videoName) )
                break;
            names.Add(vp.videoName);
        }

        ResourceManager.GetAssets(
            // on error
            error => {Debug.LogError(error);},
            // progress
            p=>{Debug.Log("Loading "+ p*100);},
            // on finished
            ()=>{
                 videoManager.gameObject.SetActive(true);
                 StartCoroutine(WaitUntilPrepared(null));
                },
            // assets
            names.ToArray()
        );
	}

    private void PrepareVideos(Action callback)
    {
        Debug.LogError("HERE");
        StartCoroutine(WaitUntilPrepared(callback));
    }

    public void RunPlayer(int i)
    {
        _currentAnim = i;
        // Throws if i is outside the range of animationIDs.
        animationManager.PlayById(animationIDs[i]);
    }

    public void PlayPause()
    {
    }

    IEnumerator WaitUntilPrepared(Action callback)
    {
        while (!videoManager.isPrepared)
        {
            Debug.Log("Not ready yet");
            yield return null;
        }

        display.SetActive(true);
        buttons.SetActive(true);
        statusText.text = "Ready";
    }

    public void Restart()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(
            UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    public void Delete()
    {
        // Only a downloaded file is deleted; ResourceManager supplies the local path for the same
        // name.
        if( ResourceManager.FileDownloaded(videoName) )
        {
            System.IO.File.Delete(
                ResourceManager.GetLocalFilePath(videoName)
            );
            Debug.Log("file deleted");
        }
        else
        {
            Debug.Log("no file to delete!");
        }
    }
}
