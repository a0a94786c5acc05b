/*
 * Wraps a Unity VideoPlayer that loads its clip by URL from a local file path, keeps its own
 * prepared flag, and plays either the whole clip or a frame range. A static onPlay event lets each
 * instance pause itself when another one starts. Part playback is a state machine driven from
 * Update. PlayPart stores the range and arms START_PLAY after two end-of-frame waits. Update then
 * plays the range, watches for the end frame, and either restarts the range or pauses and fires
 * onFinished once. With preloadQueue set, a full Play moves videoName to the next queue entry once
 * playback stops.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;

public class VideoPlayerController : MonoBehaviour
{
    /// <summary>
    /// Shared by all instances. Each instance subscribes OnPlay in Start and unsubscribes in
    /// OnDestroy.
    /// </summary>
    public static System.Action<VideoPlayerController> onPlay;
    /// <summary>
    /// Called once when a non-looping part ends, then cleared.
    /// </summary>
    public System.Action onFinished;
    public string videoName;
    public bool preloadQueue;
    public List<string> videoQueue = new List<string>();
    enum State {
        IDLE,
        START_PLAY,
        PLAYING,
        END_PLAY
    }

    VideoPlayer _player;
    /// <summary>
    /// Fetched lazily on first use. A player error also sets isPrepared, so code waiting on that
    /// flag, such as VideoManager's coroutine, stops waiting instead of hanging.
    /// </summary>
    VideoPlayer player {
        get {
            if (_player == null)
            {
                _player = GetComponent<VideoPlayer>();
                _player.errorReceived += (s, e) => {Debug.LogError(e); isPrepared = true; };
            }
            return _player;
        }
    }
    bool _isPrepared;
    public bool isPrepared {
        get {
            return _isPrepared;
        }
        private set {
            _isPrepared = value;
        }
    }
    [HideInInspector] public VideoPlayerController nextPlayer;
    /// <summary>
    /// Set when a part has been armed. While it is false, Update does nothing.
    /// </summary>
    bool _playPart;
    bool _loopPart;
    int _startPartFrame;
    int _endPartFrame;
    State _state;

    State state {
        get {
            return _state;
        }
        set {
            _state = value;
        }
    }

	void Start ()
	{
        // Because the subscription happens here, an instance only reacts to other players once its
        // Start has run.
        onPlay += OnPlay;
        Prepare();
	}

    public RenderTexture targetTexture {
        get {
            return player.targetTexture;
        }
    }

    void Update()
    {
        if (_playPart)
        {
            switch (state)
            {
                case State.START_PLAY:
                    player.frame = _startPartFrame;
                    player.targetTexture.Release();
                    player.Play();
                    state = State.PLAYING;
                    // A looping part never completes, so its callback is dropped here rather than
                    // left waiting forever.
                    if (_loopPart && onFinished != null)
                    {
                        onFinished = null;
                    }
                    break;
                case State.PLAYING:
                    // The part ends at endFrame or at the clip's last frame, whichever comes
                    // first. For example, with endFrame 50 and frameCount 40 the part stops at
                    // frame 39.
                    if (player.frame >= _endPartFrame || player.frame >= (int)player.frameCount - 1)
                    {
                        if (_loopPart)
                        {
                            VideoPartSettings part = new VideoPartSettings();
                            part.startFrame = _startPartFrame;
                            part.endFrame = _endPartFrame;
                            part.loop = _loopPart;
                            // Restarting goes through PlayPart again. Each loop therefore pauses,
                            // broadcasts onPlay and waits two end-of-frame steps before replaying
                            // from startFrame.
                            PlayPart(part);
                        }
                        else
                        {
                            state = State.END_PLAY;
                            // Pause also sets END_PLAY, and the next Update then moves the state
                            // to IDLE.
                            Pause();
                            if (onFinished != null)
                            {
                                onFinished();
                                onFinished = null;
                            }
                        }
                    }
                    break;
                case State.END_PLAY:
                    state = State.IDLE;
                    break;
                default:
                    break;
            }
        }
    }

    public void Prepare()
    {
        player.source = VideoSource.Url;
        // Audio track 0 is routed to an AudioSource on this object, which is added if missing.
        AudioSource audioSource = GetComponent<AudioSource>();
        if (audioSource == null)
        {
            audioSource = gameObject.AddComponent<AudioSource>();
        }
        player.controlledAudioTrackCount = 1;
        player.audioOutputMode = VideoAudioOutputMode.AudioSource;
        player.SetTargetAudioSource(0, audioSource);

        // With no clip name there is nothing to load, so the controller counts as prepared at
        // once.
        if (string.IsNullOrEmpty(videoName))
        {
            isPrepared = true;
            return;
        }
        // A new clip is not prepared until WaitForPrepare says so, though the old one was.
        isPrepared = false;
        player.url = ResourceManager.GetLocalFilePath(videoName);
        player.Prepare();
        StartCoroutine(WaitForPrepare());
    }

    void OnDestroy()
    {
        // Leaving the static event stops it from calling into a destroyed instance.
        onPlay -= OnPlay;
        player.Stop();
    }

    IEnumerator WaitForPrepare()
    {
        // Counted in seconds of frame time. If preparation takes longer, the controller is marked
        // prepared anyway and the clip is not started.
        float timeout = 100f;
        while (!player.isPrepared)
        {
            timeout -= Time.deltaTime;
            if (timeout < 0f)
            {
                Debug.LogError("Video prepare timeout!");
                isPrepared = true;
                yield break;
            }
            yield return null;
        }
        Debug.Log("VIDEO " + videoName + " PREPARED " + name + " " + player.isPrepared);
        isPrepared = true;
        // The clip is started and paused at once, so it ends up paused after loading.
        player.Play();
        player.Pause();
    }

    IEnumerator WaitForEndAndProcessQueue()
    {
        if (videoQueue.Count < 1)
        {
            yield break;
        }
        while (!player.isPrepared || player.isPlaying)
        {
            yield return null;
        }
        // IndexOf gives -1 when the current name is not in the queue, so the step below picks
        // entry 0. With a queue of a and b, the name a leads to b, and the name b ends the search.
        int index = videoQueue.IndexOf(videoName);
        index++;
        if (index >= videoQueue.Count)
        {
            yield break;
        }
        // An identical next name would only reload the same clip, so nothing happens.
        if (videoQueue[index] == videoName)
        {
            yield break;
        }
        videoName = videoQueue[index];
        isPrepared = false;
        Prepare();
    }

    public void PlayPart(VideoPartSettings part)
    {
        // The part is armed from a coroutine, and coroutines cannot start on an inactive object.
        if (!gameObject.activeSelf || !gameObject.activeInHierarchy)
        {
            Debug.LogError(name + " is inactive and cannot play video!");
            return;
        }
        if (player.isPlaying)
        {
            // Pause sets END_PLAY, so the state machine stops tracking the earlier part before the
            // new one is armed.
            Pause();
        }
        if (onPlay != null)
        {
            onPlay(this);
        }
        _startPartFrame = part.startFrame;
        _endPartFrame = part.endFrame;
        _loopPart = part.loop;
        // Two end-of-frame waits pass before the start frame, the looping flag and START_PLAY are
        // set. isLooping stays false because this class repeats ranges itself in Update.
        ExecuteOnEndofFrame(
            () =>
            {
                player.frame = _startPartFrame;
                player.isLooping = false;
                _playPart = true;
                state = State.START_PLAY;
            }
        );
    }

    void ExecuteOnEndofFrame(System.Action action)
    {
        StartCoroutine(WaitForEOF(action));
    }

    IEnumerator WaitForEOF(System.Action action)
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        action();
    }

	public void Play ()
    {
        if (onPlay != null)
        {
            onPlay(this);
        }
        // Leaving part mode stops Update's state machine, so onFinished is not called for a full
        // play.
        _playPart = false;
        player.Play();
        if (preloadQueue)
        {
            StartCoroutine(WaitForEndAndProcessQueue());
        }
	}

    void OnPlay(VideoPlayerController p)
    {
        // Only other controllers pause, and only if they are currently playing.
        if (p != this && player.isPlaying)
        {
            Pause();
        }
    }

    public void Pause ()
    {
        // When part mode is on, END_PLAY makes the next Update return the state to IDLE.
        state = State.END_PLAY;
        player.Pause();
    }

    public void Stop()
    {
        player.Stop();
    }
}
