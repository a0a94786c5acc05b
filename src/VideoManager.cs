/*
 * Routes play requests by video name to a list of VideoPlayerController components. PlayVideo
 * starts a full play on the matching player. PlayVideoPart also points every display at the
 * matching player's texture. When no player matches, it falls back to the first player and reloads
 * that player under the new name. It then waits in a coroutine until the player is prepared before
 * playing the frame range, and only one such wait is pending at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class VideoManager : MonoBehaviour
{
    public List<VideoPlayerController> videoPlayers;
    public List<RawImage> displays = new List<RawImage>();
    /// <summary>
    /// True only when every remaining player reports that it is prepared. Destroyed players compare
    /// equal to null in Unity and are removed from the list first, so they never block this. An
    /// empty list gives true.
    /// </summary>
    public bool isPrepared {
        get {
            videoPlayers.RemoveAll(item => item == null);
            return !videoPlayers.Any(item => !item.isPrepared);
        }
    }
    Coroutine _playPartCoroutine;

    public void PlayVideo(string videoName, Action onFinished)
    {
        if (videoPlayers.Count == 0)
        {
            Debug.LogError("No videoplayers detected!");
            return;
        }
        if (string.IsNullOrEmpty(videoName))
        {
            Debug.LogError("Video name cannot be empty!");
            return;
        }
        VideoPlayerController p = null;
        // The loop has no break, so when names are duplicated the last matching player wins.
        for (int i = 0; i < videoPlayers.Count; i++)
        {
            VideoPlayerController item = videoPlayers[i];
            if (item.videoName == videoName || item.videoName.Equals(videoName))
            {
                p = item;
            }
        }
        if (p != null)
        {
            p.Play();
        }
    }

    public void PlayVideoPart(string videoName, VideoPartSettings videoPartSettings, Action onFinished)
    {
        if (videoPlayers.Count == 0)
        {
            Debug.LogError("No videoplayers detected!");
            return;
        }
        if (string.IsNullOrEmpty(videoName))
        {
            Debug.LogError("Video name cannot be empty!");
            return;
        }
        VideoPlayerController p = null;
        for (int i = 0; i < videoPlayers.Count; i++)
        {
            VideoPlayerController item = videoPlayers[i];
            if (item.videoName == videoName)
            {
                p = item;
                // Every display shows the matched player's render texture. In the fallback case
                // below, the displays keep whatever texture they already had.
                foreach (var display in displays)
                {
                    display.texture = item.targetTexture;
                }
            }
        }
        if (p != null)
        {
            PlayPartOnPlayer(videoName, p, videoPartSettings, onFinished);
        }
        else
        {
            // No player has this name, so the first player is renamed and prepared again inside
            // PlayPartOnPlayer.
            PlayPartOnPlayer(videoName, videoPlayers[0], videoPartSettings, onFinished);
        }
    }

    void PlayPartOnPlayer(string videoName, VideoPlayerController player, VideoPartSettings videoPartSettings, Action onFinished)
    {
        // Switching clips means stopping, renaming and starting preparation. This clears the
        // player's isPrepared until loading finishes or times out.
        if (player.videoName != videoName)
        {
            player.Stop();
            player.videoName = videoName;
            player.Prepare();
        }
        // Cancelling the earlier wait stops an older request from starting its part or attaching
        // its callback after this one.
        if (_playPartCoroutine != null)
        {
            StopCoroutine(_playPartCoroutine);
            _playPartCoroutine = null;
        }
        _playPartCoroutine = StartCoroutine(Process_PlayPartOnPlayer(player, videoPartSettings, onFinished));
    }
    IEnumerator Process_PlayPartOnPlayer(VideoPlayerController player, VideoPartSettings videoPartSettings, Action onFinished)
    {
        while (!player.isPrepared)
        {
            yield return null;
        }
        // The callback is added with +=, so callbacks from earlier requests that are still
        // attached to this player also fire. The player clears the delegate after calling it, or
        // when a looping part starts.
        player.onFinished += onFinished;
        player.PlayPart(videoPartSettings);
    }
}
[Serializable]
public class VideoPartSettings
{
    public int startFrame;
    public int endFrame;
    public bool loop;
    public string nextVideoPartID;
}
