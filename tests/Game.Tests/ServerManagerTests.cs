/*
 * Runs ServerManager's calls against the test content server and against a bare HttpListener.
 * Answer stores each callback's success flag and body under a key, and List asserts success and
 * then decodes the body as a JSON array, so results are read only after EngineHost.RunWhilePending
 * has let the requests finish. Two tests stop the shared Server and start it again on the same
 * port in a finally block, so later tests still find it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class ServerManagerTests : GameTest
{
	readonly Dictionary<string, Tuple<bool, string>> _answers = new Dictionary<string, Tuple<bool, string>>();

	Action<bool, string> Answer(string call) { return (ok, body) => _answers[call] = Tuple.Create(ok, body); }

	ArrayList List(string call) { Assert.True(_answers[call].Item1, _answers[call].Item2); return (ArrayList)JSON.JsonDecode(_answers[call].Item2); }

	[Fact]
	public void EachCallBringsItsBodyFromTheServer()
	{
		ServerManager.GetAllStories(Answer("all"));
		ServerManager.GetStoryById("4", Answer("story"));
		// GetStoryLevels with 1 gives a list whose first parsed level is 101, while
		// GetLevelsByStoryId gives both of story 4's levels.
		ServerManager.GetStoryLevels("4", 1, Answer("first"));
		ServerManager.GetLevelsByStoryId("4", Answer("levels"));
		ServerManager.GetLevelById("101", Answer("level"));
		ServerManager.GetSettings(Answer("settings"));
		EngineHost.RunWhilePending();

		Assert.Equal(5, List("all").Count);
		Assert.Equal("4", ((Hashtable)JSON.JsonDecode(_answers["story"].Item2))["id"]);
		Assert.Equal("101", new ContentParser().ParseLevels(List("first"))[0].id);
		Assert.Equal(2, new ContentParser().ParseLevels(List("levels")).Length);
		Assert.Equal("101", new ContentParser().ParseLevelData((Hashtable)JSON.JsonDecode(_answers["level"].Item2)).id);
		Assert.True(_answers["settings"].Item1);
	}

	[Fact]
	public void UnknownIdOrNothingListeningBringsTheError()
	{
		ServerManager.GetLevelById("999", Answer("unknown"));
		EngineHost.RunWhilePending();
		// An unknown level id gives false, with the status text as the body.
		Assert.Equal(Tuple.Create(false, "404 Not Found"), _answers["unknown"]);

		// The port is saved before stopping so the server can restart on it; with nothing
		// listening, the call still reports false with a non-empty message.
		var port = new Uri(Server.ApiUrl).Port;
		Server.Stop();
		try
		{
			ServerManager.GetAllStories(Answer("down"));
			EngineHost.RunWhilePending();
		}
		finally { Server = ContentServer.Start(port); }
		Assert.False(_answers["down"].Item1);
		Assert.False(string.IsNullOrEmpty(_answers["down"].Item2));
	}

	[Fact]
	public void PostAndPutSendChineseTextAsItIs()
	{
		const string json = "{\"text\":\"我喜欢咖啡\"}";
		var received = new List<string>();
		var port = new Uri(Server.ApiUrl).Port;
		Server.Stop();
		// A plain listener takes the freed port and records the raw bodies of exactly two
		// requests.
		var listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		try
		{
			var serve = Task.Run(() =>
			{
				for (int i = 0; i < 2; i++)
				{
					var context = listener.GetContext();
					received.Add(new StreamReader(context.Request.InputStream).ReadToEnd());
					context.Response.Close();
				}
			});
			// Post and Put are coroutines, so a MonoBehaviour is needed to run them.
			var runtime = new GameObject("Requests").AddComponent<ServerRuntime>();
			runtime.StartCoroutine(ServerManager.Post("/api/answers", json, Answer("post")));
			runtime.StartCoroutine(ServerManager.Put("/api/answers", json, ok => _answers["put"] = Tuple.Create(ok, "")));
			EngineHost.RunWhilePending();
			// The serving task gets up to five seconds; StreamReader reads UTF-8 by default, so
			// the bodies must equal the sent JSON with its Chinese characters intact.
			serve.Wait(5000);
		}
		finally { listener.Stop(); Server = ContentServer.Start(port); }
		Assert.True(_answers["post"].Item1 && _answers["put"].Item1);
		Assert.Equal(new[] { json, json }, received);
	}
}
