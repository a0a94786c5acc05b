// Stand-in for the Unity engine: Unity's Java bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaProxy) and, behind it, the speech-recognition plug-in com.evvaza.baidu.ASR. Headless; nothing is drawn.
//
// The bridge knows two Java classes: com.unity3d.player.UnityPlayer (its static currentActivity) and
// the plug-in com.evvaza.baidu.ASR (static GetInstance; on the instance the RegisterCallbackOn* calls,
// the fields BaiduASR sets, Initialize, Start, Stop and Cancel). Anything else throws, naming it.
// The plug-in keeps the fields set on it and the callbacks registered; Start begins listening, Stop
// reports what the microphone heard while listening (SpeechPluginStandIn.Hear, the host's part)
// through the OnRecognized callback, or an error through OnError when nothing was heard; Cancel drops
// it. Callbacks reach the proxies through AndroidJavaProxy.Invoke, as the real bridge does.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		internal readonly string className;
		readonly bool _isClass;

		internal AndroidJavaObject(string className, bool isClass)
		{
			this.className = className;
			_isClass = isClass;
		}

		public void Call(string methodName, params object[] args)
		{
			if (!_isClass && className == SpeechPluginStandIn.className && SpeechPluginStandIn.Call(methodName, args)) return;
			throw NotFound("method " + methodName);
		}

		public void Set<FieldType>(string fieldName, FieldType val)
		{
			if (!_isClass && className == SpeechPluginStandIn.className && SpeechPluginStandIn.fieldNames.Contains(fieldName))
			{
				SpeechPluginStandIn.fields[fieldName] = val;
				return;
			}
			throw NotFound("field " + fieldName);
		}

		public ReturnType GetStatic<ReturnType>(string fieldName)
		{
			if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity" && typeof(ReturnType) == typeof(AndroidJavaObject))
				return (ReturnType)(object)new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity", false);
			throw NotFound("static field " + fieldName);
		}

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			if (className == SpeechPluginStandIn.className && methodName == "GetInstance" && args.Length == 0 && typeof(ReturnType) == typeof(AndroidJavaObject))
				return (ReturnType)(object)new AndroidJavaObject(SpeechPluginStandIn.className, false);
			throw NotFound("static method " + methodName);
		}

		Exception NotFound(string what)
		{
			return new InvalidOperationException("The Java bridge stand-in has no " + what + " on " + className + ".");
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, true)
		{
			if (className != "com.unity3d.player.UnityPlayer" && className != SpeechPluginStandIn.className)
				throw new InvalidOperationException("The Java bridge stand-in has no class " + className + ".");
		}
	}

	public class AndroidJavaProxy
	{
		readonly string _interfaceName;

		public AndroidJavaProxy(string javaInterface) { _interfaceName = javaInterface; }

		/// <summary>Calls the C# method of that name whose parameters take the arguments, as the real bridge does.</summary>
		public virtual AndroidJavaObject Invoke(string methodName, object[] args)
		{
			args = args ?? new object[0];
			foreach (var m in GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (m.Name != methodName || m.DeclaringType == typeof(AndroidJavaProxy)) continue;
				var ps = m.GetParameters();
				if (ps.Length != args.Length) continue;
				if (!ps.Select((p, i) => args[i] == null ? !p.ParameterType.IsValueType : p.ParameterType.IsInstanceOfType(args[i])).All(ok => ok)) continue;
				try { return m.Invoke(this, args) as AndroidJavaObject; }
				catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
			}
			throw new InvalidOperationException("No such proxy method: " + GetType() + "." + methodName + " (" + _interfaceName + ")");
		}
	}

	/// <summary>
	/// Not Unity API: the host's side of the speech-recognition plug-in stand-in (the phone's microphone).
	/// </summary>
	public static class SpeechPluginStandIn
	{
		internal const string className = "com.evvaza.baidu.ASR";
		internal static readonly string[] fieldNames = { "appId", "apiKey", "secretKey", "decType", "logLevel", "decoder", "timeout", "vad", "pid" };
		internal static readonly Dictionary<string, object> fields = new Dictionary<string, object>();
		static readonly Dictionary<string, AndroidJavaProxy> callbacks = new Dictionary<string, AndroidJavaProxy>();
		static bool _listening;
		static string _heard;

		/// <summary>The microphone hears text; it counts only while the plug-in listens.</summary>
		public static void Hear(string text)
		{
			if (_listening) _heard = text;
		}

		/// <summary>The plug-in is a process-wide singleton: its fields and callbacks stay; the microphone stops.</summary>
		internal static void ResetState()
		{
			_listening = false;
			_heard = null;
		}

		/// <summary>An instance method of the plug-in; false when it has none of that name.</summary>
		internal static bool Call(string methodName, object[] args)
		{
			switch (methodName)
			{
				case "RegisterCallbackOnReady":
				case "RegisterCallbackOnError":
				case "RegisterCallbackOnRecognizedPartial":
				case "RegisterCallbackOnRecognized":
					callbacks[methodName.Substring("RegisterCallback".Length)] = (AndroidJavaProxy)args[0];
					return true;
				case "Initialize":
					Report("OnReady");
					return true;
				case "Start":
					_listening = true;
					_heard = null;
					return true;
				case "Stop":
					if (!_listening) return true;
					var heard = _heard;
					_listening = false;
					_heard = null;
					if (string.IsNullOrEmpty(heard)) Report("OnError", "No speech was heard");
					else Report("OnRecognized", heard);
					return true;
				case "Cancel":
					_listening = false;
					_heard = null;
					return true;
			}
			return false;
		}

		static void Report(string callback, params object[] args)
		{
			if (callbacks.TryGetValue(callback, out var proxy)) proxy.Invoke("Invoke", args);
		}
	}
}
