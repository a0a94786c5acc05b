// Stand-in for the Unity engine: Debug, Application, PlayerPrefs, Resources, Input and SceneManager. Headless; nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Application.Raise(message, LogType.Log); }
		public static void LogWarning(object message) { Application.Raise(message, LogType.Warning); }
		public static void LogError(object message) { Application.Raise(message, LogType.Error); }
		/// <summary>
		/// Context is ignored here; Unity uses it to highlight that object in the editor.
		/// </summary>
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception exception)
		{
			Application.Raise(exception.GetType().Name + ": " + exception.Message, LogType.Exception, exception.StackTrace ?? "");
		}
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		/// <summary>
		/// Always Android in this stub, whatever machine runs it; Unity reports the platform the
		/// player actually runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		/// <summary>Set by the environment variable UNITY_PERSISTENT_DATA_PATH (runs and tests use a temporary folder).</summary>
		public static string persistentDataPath
		{
			get
			{
				var path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Game");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static NetworkReachability internetReachability
		{
			get { return EngineHost.InternetReachable ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
		}

		internal static void Raise(object message, LogType type, string stackTrace = "")
		{
			logMessageReceived?.Invoke(message == null ? "Null" : message.ToString(), stackTrace, type);
		}
	}

	/// <summary>Kept in a file under Application.persistentDataPath.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> _values;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (_values == null)
				{
					_values = new Dictionary<string, string>();
					if (File.Exists(FilePath))
						foreach (var line in File.ReadAllLines(FilePath))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0) _values[line.Substring(0, tab)] = line.Substring(tab + 1);
						}
				}
				return _values;
			}
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return Values.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value.ToString();
			// Writes the whole file on every SetInt, unlike Unity, which keeps changes in memory
			// until Save or the application quits.
			Save();
		}

		public static void Save()
		{
			File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + p.Value));
		}

		internal static void ResetState() { _values = null; }
	}

	public static class Resources
	{
		/// <summary>An asset the host registered under path, else blank placeholder art for a file of that name in the host's Resources folder, else null.</summary>
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type type)
		{
			var asset = EngineHost.FindAsset(path);
			if (asset != null) return type.IsInstanceOfType(asset) ? asset : null;
			if (EngineHost.ResourcesFolder == null || string.IsNullOrEmpty(path)) return null;
			// Only these types get placeholder art; other types give null even where a matching
			// file exists, whereas Unity loads any asset type.
			if (type != typeof(Sprite) && type != typeof(AudioClip) && type != typeof(Font) && type != typeof(Texture) && type != typeof(Texture2D)) return null;
			var full = Path.Combine(EngineHost.ResourcesFolder, path);
			var dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir)) return null;
			var file = Directory.GetFiles(dir, Path.GetFileName(full) + ".*").FirstOrDefault();
			return file == null ? null : EngineHost.Placeholder(type, Path.GetFileName(path));
		}
	}

	public static class Input
	{
		public static Vector3 mousePosition { get; internal set; }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }
	}

	public static class SceneManager
	{
		/// <summary>At the end of the frame every object not kept by DontDestroyOnLoad goes, and the registered scene builder runs.</summary>
		public static void LoadScene(string sceneName) { EngineHost.RequestScene(sceneName); }
		public static void LoadScene(int sceneBuildIndex) { EngineHost.RequestScene(EngineHost.SceneName(sceneBuildIndex)); }

		public static Scene GetActiveScene()
		{
			return new Scene { name = EngineHost.ActiveScene, buildIndex = EngineHost.SceneIndex(EngineHost.ActiveScene) };
		}
	}
}
