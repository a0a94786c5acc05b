/*
 * Sends GET, POST and PUT requests to a content API and reports the result through callbacks. Each
 * public request method builds a path and starts the matching coroutine on a hidden ServerRuntime
 * object. That object is created on first use and kept across scene loads, so requests keep
 * running after the scene changes. Get and Post pass the response text on success or the error
 * text on failure, while Put reports only success.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class ServerManager
{
    /// <summary>
    /// Taken from the CONTENT_API_URL environment variable when it is set, otherwise from the
    /// built-in default; every request path is appended to it.
    /// </summary>
    private static readonly string apiUrl = Environment.GetEnvironmentVariable("CONTENT_API_URL") ?? "https://api.learnapp.example";
    public const string storageUri = "https://storage.learnapp.example/public/";
    public const string localtorageUri = "http://localhost/download/";
    public const string testStorageUri = "https://storage.learnapp.example/public/Bundles/Test/";

    /// <summary>
    /// Created lazily on first use and shared by every request.
    /// </summary>
    private static ServerRuntime _runtime = null;
    private static ServerRuntime runtime
    {
        get
        {
            if(_runtime == null)
            {
                _runtime = new GameObject("ServerRuntime", typeof(ServerRuntime)).GetComponent<ServerRuntime>();
                // Keeps the coroutine host alive through scene loads, so requests that are still
                // running keep going.
                UnityEngine.Object.DontDestroyOnLoad(_runtime.gameObject);
            }
            return _runtime;
        }
    }


    static IEnumerator Get(string api, System.Action<bool, string> callback)
    {
        Debug.Log("GET: " + apiUrl + api);
        WWW www = new WWW(apiUrl + api);
        yield return www;

        bool success = false;
        // Any non-null error counts as failure, even if some response text came back.
        if (www.error != null)
        {
            Debug.Log(www.error);
        }
        else
        {
            Debug.Log(www.text);
            success = true;
        }

        if (callback != null)
        {
            // On success the callback gets the response body; on failure it gets the error text
            // instead.
            callback(success, success ? www.text : www.error);
        }
    }

    public static IEnumerator Post(string api, string json, System.Action<bool, string> callback)
    {
        Debug.Log("POST: " + apiUrl + api);

        Dictionary<string, string> headers = new Dictionary<string, string>();

        headers["Content-Type"] = "application/json";

       
        WWW www;

        // An empty or null body sends a plain request without data or the JSON header.
        if(!string.IsNullOrEmpty(json))
        {
            // The body is sent as UTF-8 bytes with a JSON content type.
            byte[] data = Encoding.UTF8.GetBytes(json.ToCharArray());
            www = new WWW(apiUrl + api, data, headers);
        }
        else
        {
            www = new WWW(apiUrl + api);
        }
        yield return www;

        bool success = false;
        if (www.error != null)
        {
            Debug.LogError("There was an error sending request: " + www.error);
        }
        else
        {
            Debug.Log("WWW Request text: " + www.text);
            success = true;
        }

        if (callback != null)
        {
            callback(success, success ? www.text : www.error);
        }
    }

    public static IEnumerator Put(string api, string json, System.Action<bool> callback)
    {
        Debug.Log("PUT: " + apiUrl + api);

        Dictionary<string, string> headers = new Dictionary<string, string>();

        headers["Content-Type"] = "application/json";
        // The PUT is carried by a POST request, with the real method named in this header.
        headers.Add("X-HTTP-Method-Override", "PUT");

        var rawData = Encoding.UTF8.GetBytes(json.ToCharArray());
        WWW www = new WWW(apiUrl + api, rawData, headers);
        yield return www;

        bool success = false;
        if (www.error != null)
        {
            Debug.LogError("There was an error sending request: " + www.error);
        }
        else
        {
            Debug.Log("WWW Request: " + www.text);
            success = true;
        }

		if (callback != null)
		{
            // Only the success flag is passed back; the response body is not.
            callback(success);
		}
    }



    // Story

    public static void GetStoryById(string storyId, Action<bool, string> callback)
    {
        Debug.Log("GetStoryById");
        // The story id is put both in the path and in the query string.
        string api = "/api/stories/"+storyId+"?id="+storyId;

        runtime.StartCoroutine(Get(api, callback));
    }

    public static void GetAllStories(Action<bool, string> callback)
    {
        Debug.Log("GetAllStories");
        string api = "/api/stories/all";

        runtime.StartCoroutine(Get(api, callback));
    }


    public static void GetStoryLevels(string storyId, int numOfLevels, Action<bool, string> callback)
    {
		Debug.Log("GetStoryLevels");
		string api = "/level?StoryId=" + storyId + "&numOfLevels=" + numOfLevels;

		runtime.StartCoroutine(Get(api, callback));
    }
   

    // Levels

	public static void GetLevelsByStoryId(string storyId, Action<bool, string> callback)
    {
		Debug.Log("GetLevelsByStoryId (id " + storyId + ")");
        Hashtable data = null;
        string json = JSON.JsonEncode(data);
        Debug.Log(json);
        string api = "/api/levels/by-story?storyID=" + storyId;
        // Sent as a POST, with the story id carried in the query string.
        runtime.StartCoroutine(Post(api, json, callback));
    }

    public static void GetLevelById(string levelId, Action<bool, string> callback)
    {
		Debug.Log("GetLevelById (id " + levelId + ")");
		string api = "/api/levels/" + levelId;

		runtime.StartCoroutine(Get(api, callback));
    }

    public static void GetSettings(Action<bool, string> callback)
    {
		Debug.Log("GetSettings");
		string api = "/get-all-settings";

		runtime.StartCoroutine(Get(api, callback));
    }
}
