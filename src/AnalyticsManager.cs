/*
 * Sends game events to Unity Analytics as custom events: level start and end, lobby entry, and,
 * once Init has run, every logged error or exception. Each public Report method builds a
 * name-to-value dictionary and passes it to ReportCustomEvent, the single place that calls
 * AnalyticsEvent.Custom.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public static class AnalyticsManager
{
	/// <summary>
	/// Expected values for the status argument of ReportLevelEnded; the method itself accepts any
	/// string.
	/// </summary>
	public const string levelStatus_FINISH = "finish";
	public const string levelStatus_FAIL = "fail";
	public const string levelStatus_LEAVE = "leave";

	private const string sceneType_LOBBY = "lobby";

	private static bool _inited = false;

	public static void Init()
	{
		// Guards against subscribing HandleLog twice, which would send each error event twice.
		if( _inited )
			return;

		_inited = true;

		Application.logMessageReceived += HandleLog;
	}

	private static void HandleLog(string logString, string stackTrace, LogType type)
	{
		if( type == LogType.Error || type == LogType.Exception )
		{
			// The event name is the lower-cased log type, so errors are sent as "error" and
			// exceptions as "exception"; warnings and plain logs are ignored.
			string key = type.ToString().ToLower();
			var values = new Dictionary<string, object>
			            {	{"log", logString},
				            {"stack_trace", stackTrace	}	};
			ReportCustomEvent(key, values);
		}
	}

	public static void ReportLevelStarted(string levelID, string levelName,
		string storyID, string storyName)
	{		
		var key = "level_started";
		var values = new Dictionary<string, object>
			{	{"level_id", levelID},
				{"level_name", levelName},
				{"story_id", storyID},
				{"story_name", storyName}	};

		ReportCustomEvent(key, values);
	}
	
	public static void ReportLevelEnded(string status, string levelID, string levelName, 
		string storyID, string storyName)
	{		
		var key = "level_ended";
		var values = new Dictionary<string, object>
			{	{"status", status},
				{"level_id", levelID},
				{"level_name", levelName},
				{"story_id", storyID},
				{"story_name", storyName}	};
		
		ReportCustomEvent(key, values);
	}
	
	private static void ReportEnterScene(string sceneType)
	{		
		string key = "enter_scene";
		var values = new Dictionary<string, object>
			{	{"scene_type", sceneType}	};
		
		ReportCustomEvent(key, values);
	}

	public static void ReportEnterLobby()
	{
		ReportEnterScene(sceneType_LOBBY);
	}
	
	private static void ReportCustomEvent(string eventName, Dictionary<string, object> parameters)
	{
		AnalyticsEvent.Custom(eventName, parameters);
	}

}
