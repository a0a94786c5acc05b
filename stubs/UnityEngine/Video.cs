// Stand-in for the Unity engine: VideoPlayer and RenderTexture. Headless; nothing is drawn.
using System;
using System.IO;

namespace UnityEngine
{
	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
		}

		public void Release() { }
	}
}

namespace UnityEngine.Video
{
	public enum VideoSource { VideoClip = 0, Url = 1 }

	public enum VideoAudioOutputMode { None = 0, AudioSource = 1, Direct = 2, APIOnly = 3 }

	/// <summary>
	/// Plays a url that names an existing file. Every video, being placeholder art, is 300 frames long
	/// and plays at 30 frames a second: one frame an engine frame. Prepare takes a frame; a url that
	/// names no file raises errorReceived instead.
	/// </summary>
	public sealed class VideoPlayer : Behaviour
	{
		public delegate void ErrorEventHandler(VideoPlayer source, string message);

		const ulong placeholderFrames = 300;

		[SerializeField] VideoSource m_Source = VideoSource.VideoClip;
		[SerializeField] string m_Url = "";
		[SerializeField] RenderTexture m_TargetTexture;
		[SerializeField] bool m_Looping;
		[SerializeField] VideoAudioOutputMode m_AudioOutputMode = VideoAudioOutputMode.Direct;
		[SerializeField] ushort m_ControlledAudioTrackCount;
		[SerializeField] AudioSource m_TargetAudioSource;

		bool _preparing, _prepared, _playing, _playWhenPrepared;
		long _frame;

		public event ErrorEventHandler errorReceived;

		public VideoSource source { get { return m_Source; } set { m_Source = value; } }
		public RenderTexture targetTexture { get { return m_TargetTexture; } set { m_TargetTexture = value; } }
		public bool isLooping { get { return m_Looping; } set { m_Looping = value; } }
		public VideoAudioOutputMode audioOutputMode { get { return m_AudioOutputMode; } set { m_AudioOutputMode = value; } }
		public ushort controlledAudioTrackCount { get { return m_ControlledAudioTrackCount; } set { m_ControlledAudioTrackCount = value; } }
		public void SetTargetAudioSource(ushort trackIndex, AudioSource source) { m_TargetAudioSource = source; }

		/// <summary>A new url drops what was prepared, as in Unity.</summary>
		public string url
		{
			get { return m_Url; }
			set
			{
				if (value == m_Url) return;
				m_Url = value;
				Unprepare();
			}
		}

		public ulong frameCount { get { return _prepared ? placeholderFrames : 0; } }
		public long frame { get { return _frame; } set { _frame = value; } }
		public bool isPrepared { get { return _prepared; } }
		public bool isPlaying { get { return _playing; } }

		public void Prepare()
		{
			if (!_prepared) _preparing = true;
		}

		/// <summary>Prepares first when it must, and plays once prepared.</summary>
		public void Play()
		{
			if (_prepared) _playing = true;
			else
			{
				_playWhenPrepared = true;
				Prepare();
			}
		}

		public void Pause()
		{
			_playing = false;
			_playWhenPrepared = false;
		}

		/// <summary>Stops, goes back to frame 0 and drops what was prepared, as in Unity.</summary>
		public void Stop()
		{
			Unprepare();
		}

		void Unprepare()
		{
			_preparing = _prepared = _playing = _playWhenPrepared = false;
			_frame = 0;
		}

		void Update()
		{
			if (_preparing)
			{
				_preparing = false;
				if (!File.Exists(FilePath()))
				{
					_playWhenPrepared = false;
					errorReceived?.Invoke(this, "VideoPlayer cannot play url: " + m_Url);
					return;
				}
				_prepared = true;
				_playing = _playWhenPrepared;
				_playWhenPrepared = false;
				return;
			}
			if (!_playing) return;
			if (_frame < (long)placeholderFrames - 1) _frame++;
			else if (m_Looping) _frame = 0;
			else _playing = false;
		}

		/// <summary>A file:// url or a plain path.</summary>
		string FilePath()
		{
			if (string.IsNullOrEmpty(m_Url)) return "";
			if (m_Url.StartsWith("file:", StringComparison.OrdinalIgnoreCase) && Uri.TryCreate(m_Url, UriKind.Absolute, out var uri)) return uri.LocalPath;
			return m_Url;
		}
	}
}
