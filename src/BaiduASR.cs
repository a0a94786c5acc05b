/*
 * Connects Unity to an Android speech recognition plugin and scores recognized text against an
 * expected sentence. Initialize creates a persistent BaiduASRRuntime object, gets the plugin
 * singleton through JNI, registers four proxy callbacks, copies the keys and parameters into the
 * plugin and starts it. The plugin calls back on its own thread, and each handler pushes work into
 * the runtime queue. The runtime's Update runs those actions on the main thread, which is where
 * listeners added with the Register methods are called. Start, Stop and Cancel forward to the
 * plugin and need Initialize to have run first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Implements the Java callback interface named in the base call; when Java calls that interface's
/// Invoke, Unity routes it to the method of the same name here.
/// </summary>
public class AndroidPluginCallback : AndroidJavaProxy
{
	private Action _callback;
	public AndroidPluginCallback(Action callback) : base("com.evvaza.baidu.PluginCallback")
	{
		_callback = callback;
	}
	
	public void Invoke()
	{
		if( _callback != null )
			_callback();
	}
}

/// <summary>
/// Same as AndroidPluginCallback but carries one value; BaiduASR uses it with String for errors and
/// recognized text.
/// </summary>
public class AndroidPluginCallbackGeneric<T> : AndroidJavaProxy
{
	private Action<T> _callback;
	public AndroidPluginCallbackGeneric(Action<T> callback) : base("com.evvaza.baidu.PluginCallbackGeneric")
	{
		_callback = callback;
	}

	public void Invoke(T value)
	{
		if( _callback != null )
			_callback(value);
	}
}

public static class BaiduASR
{
	public enum Language { 
		// EnUs 英文 1737
		English = 1737};
	
	public const string androidPackageName = "com.evvaza.baidu";

	private static AndroidJavaClass _plugin;
	private static AndroidJavaObject _pluginInstance;
	
	private static bool _isInitialized = false;
	public static bool isInitialized { get { return _isInitialized; } }
	
	private static Action _onReady;
	private static Action<String> _onRecognized;
	private static Action<String> _onRecognizedPartial;
	private static Action<String> _onError;

	private static BaiduASRRuntime _runtime = null;

	public static void Initialize(
			Language language = Language.English,
			int decType = 1, 
			int logLevel = 6, 
			int decoder = 0, 
			int timeout = 0,
			string vad = "dnn")
	{
		if( _isInitialized ) return;

		// To run Action on main thread
		GameObject gameObject = new GameObject("BaiduASRRuntime", typeof(BaiduASRRuntime));
		_runtime = gameObject.GetComponent<BaiduASRRuntime>();

		// Associate plugin context
		AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject context = up.GetStatic<AndroidJavaObject>("currentActivity");

		// Plugin Class
		_plugin = new AndroidJavaClass("com.evvaza.baidu.ASR");
		_pluginInstance = _plugin.CallStatic<AndroidJavaObject>("GetInstance");
		
		// Java Callbacks
		_pluginInstance.Call("RegisterCallbackOnReady", 
			new AndroidPluginCallback(OnReady));
		_pluginInstance.Call("RegisterCallbackOnError", 
			new AndroidPluginCallbackGeneric<String>(OnError));
		_pluginInstance.Call("RegisterCallbackOnRecognizedPartial",
			new AndroidPluginCallbackGeneric<String>(OnRecognizedPartial));
		_pluginInstance.Call("RegisterCallbackOnRecognized",
			new AndroidPluginCallbackGeneric<String>(OnRecognized));
		
		// Set Appkeys
		_pluginInstance.Set<int>("appId", BaiduSettings.Instance.appId);
		_pluginInstance.Set<String>("apiKey", BaiduSettings.Instance.apiKey);
		_pluginInstance.Set<String>("secretKey", BaiduSettings.Instance.secretKey);
		
		// Set parameters
		_pluginInstance.Set<int>("decType", decType);
		_pluginInstance.Set<int>("logLevel", logLevel);
		_pluginInstance.Set<int>("decoder", decoder);
		_pluginInstance.Set<int>("timeout", timeout);
		_pluginInstance.Set<String>("vad", vad);
		// The Language enum value is sent as the plugin's pid, so English passes 1737.
		_pluginInstance.Set<int>("pid", (int)language);
		
		_pluginInstance.Call("Initialize", context);

		Debug.Log("BaiduASR Initialized");

		// Set only after every plugin call has returned, so isInitialized reports true only once
		// the plugin holds its settings.
		_isInitialized = true;
	}
	
	/// <summary>
	/// Each handler checks the delegate now but invokes it later on the main thread, reading the
	/// field at that time, so a listener that unregistered meanwhile is not called.
	/// </summary>
	private static void OnReady()
	{
		Debug.Log("BaiduASR.OnReady");
		// The delegate queued here is the one registered at this moment; the other handlers
		// instead read their field again when the queued action runs.
		if( _onReady != null )
			_runtime.AddAction( _onReady );
	}
	
	private static void OnError(String v)
	{
		Debug.Log("BaiduASR.OnError");
		if( _onError != null )
			_runtime.AddAction(()=>{if( _onError != null ) _onError(v);});
	}
	
	private static void OnRecognized(String v)
	{
		Debug.Log("BaiduASR.OnRecognized");
		if( _onRecognized != null )
			_runtime.AddAction(()=>{if( _onRecognized != null ) _onRecognized(v);});
	}
	
	private static void OnRecognizedPartial(String v)
	{
		Debug.Log("BaiduASR.OnRecognizedPartial");
		if( _onRecognizedPartial != null )
			_runtime.AddAction(()=>{if( _onRecognizedPartial != null ) _onRecognizedPartial(v);});
	}

	public static void RegisterCallbackOnReady(Action callback)
	{
		Debug.Log("BaiduASR.RegisterCallbackOnReady");
		_onReady += callback;
	}
	
	public static void UnregisterCallbackOnReady(Action callback)
	{
		Debug.Log("BaiduASR.UnregisterCallbackOnReady");
		_onReady -= callback;
	}
	
	public static void RegisterCallbackOnError(Action<String> callback)
	{
		Debug.Log("BaiduASR.RegisterCallbackOnError");
		_onError += callback;
	}
	
	public static void UnregisterCallbackOnError(Action<String> callback)
	{
		Debug.Log("BaiduASR.UnregisterCallbackOnError");
		_onError -= callback;
	}
	
	public static void RegisterCallbackOnRecognized(Action<String> callback)
	{
		Debug.Log("BaiduASR.RegisterCallbackOnRecognized");
		_onRecognized += callback;
	}
	
	public static void UnregisterCallbackOnRecognized(Action<String> callback)
	{
		Debug.Log("BaiduASR.UnregisterCallbackOnRecognized");
		_onRecognized -= callback;
	}
	
	public static void RegisterCallbackOnRecognizedPartial(Action<String> callback)
	{
		Debug.Log("BaiduASR.RegisterCallbackOnRecognizedPartial");
		_onRecognizedPartial += callback;
	}
	
	public static void UnregisterCallbackOnRecognizedPartial(Action<String> callback)
	{
		Debug.Log("BaiduASR.UnregisterCallbackOnRecognizedPartial");
        _onRecognizedPartial -= callback;
	}

	public static void Start()
	{
        if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			// With no network the plugin is not started. The error goes through the same queue as
			// plugin errors, so listeners receive it on a later frame, not during this call.
			OnError("No internet connection");
		}
		else
		{
			_pluginInstance.Call("Start");
		}
	}
	
	public static void Stop()
	{
		_pluginInstance.Call("Stop");
	}
	
	public static void Cancel()
	{
		_pluginInstance.Call("Cancel");
	}
	
	/* Recognized string comparison */
	
	public static float CompareRecognizedString( string origin, string result )
    {
        // Combines three scores, each from 0 to 1, with equal weights. Example: origin "the cat
        // sat" and result "the cat" give an amount score of 1 - 1/3 = 0.67, a word-match score of
        // 2/3 and a substring score of 2/3. The total is 0.67 * 0.99 + 0.01 = 0.67.
        float totalScore = 0;

		float amountWeight = 0.33f;
		float compareWeight = 0.33f;
		float substringWeight = 0.33f;

		List<string> originWords = new List<string>(origin.Split(' '));
		List<string> resultWords = new List<string>(result.Split(' '));

		// amout of words
		float amountScore = CompareWordsAmount(originWords, resultWords);
		float compareScore = CompareWordsMatch(originWords, resultWords);
		float substringScore = CompareSubstringsMatch(origin, originWords, resultWords);

		// The weights sum to 0.99, so three perfect scores give 0.99 + 0.01, which is 1 after
		// clamping.
		totalScore = Mathf.Clamp01(
			amountScore * amountWeight + 
			compareScore * compareWeight + 
			substringScore * substringWeight
			+ 0.01f); // нужно +0.01, чтобы не было проблем с округлением

        return totalScore;
    }

	private static float CompareWordsAmount(List<string> originWords, List<string> resultWords)
	{
		float score = 0;
		int originLength = originWords.Count;
		int resultLength = resultWords.Count;
		int diff = Mathf.Abs(originLength - resultLength);
		//					1дельта совпадает и нет разницы = 1
		score = Mathf.Clamp01(1 - (float)diff/(float)originLength); 
		return score;
	}

	private static float CompareWordsMatch(List<string> originWords, List<string> resultWords)
	{
		float score = 0;
		int numOfMatchedWords = 0;
		int defWordsCount = originWords.Count;

		foreach (var word in resultWords)
		{
			// Matching is exact and case-sensitive, and each result word counts separately. So the
			// result "the the the" against "the cat sat" gives 3/3, and the clamp keeps it at 1.
			if (originWords.Contains(word))
				numOfMatchedWords++;
		}

		// дельта совпадает и нет разницы = 1
		score = Mathf.Clamp01((float)numOfMatchedWords / (float)defWordsCount);
		return score;

	}

	private static float CompareSubstringsMatch(string origin, List<string> originWords, List<string> resultWords)
	{
		float score = 0;
		int numOfMatchedWords = 0;

		foreach (var word in resultWords)
		{
			// Unlike CompareWordsMatch, this tests containment in the whole origin string, so a
			// fragment such as "at" counts because "cat" contains it.
			if (origin.Contains(word))
				numOfMatchedWords++;
		}

		score = Mathf.Clamp01((float)numOfMatchedWords / (float)originWords.Count);
		return score;
	}
}

public class BaiduASRRuntime : MonoBehaviour
{
	private Queue<Action> _actions = new Queue<Action>();

	private void Awake()
	{
		// Keeps the runtime, and with it the pending callbacks, alive across scene loads.
		DontDestroyOnLoad(gameObject);
	}

	public void AddAction(Action a)
	{
		// Plugin callbacks arrive on the native thread, so the queue is locked.
		if( a != null )
			lock( _actions )
				_actions.Enqueue(a);
	}

	private void Update()
	{
		Action a = null;
		lock( _actions )
		{
			// Only one action runs per frame, so several queued callbacks are spread over
			// consecutive frames.
			if( _actions.Count > 0 )
				a = _actions.Dequeue();
		}
		// Invoked after the lock is released, so the plugin's thread is not held up while the
		// action runs.
		if( a != null )
			a();
	}

}
