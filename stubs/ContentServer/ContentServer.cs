// Stands in for the game's content server (the API that ServerManager calls) and its file storage
// (the asset bundles and files that ResourceManager downloads). A small HttpListener program on
// 127.0.0.1 that serves the JSON and files of its data/ folder.
//
// What the data covers (data/stories.json, data/levels.json, data/public/):
// - Stories: "4" Coffee Shop (playable, road map), "7" First Words (playable, grid map: level names
//   are "title;subtitle;icon"), "1" Technical and "2" Demo Story (hidden by the menu), "9" Manga
//   (shown but unavailable; its thumbnail "thumb_manga" is meant to be missing from Resources).
// - Story "4" levels, listed out of sortID order: "101" story level, "102" trivia level.
//   "101" uses Text, Options, Build, Spelling, Gap_Selection and Microphone_build; options branch by
//   nextLevelPartID (1003 -> 1004/1005, 1004 jumps to 1006); 1010 -> group "burger" (1011),
//   1011 -> "food" (1012, the words of the food game), 1012 -> "swipe" (1013), 1013 -> "main",
//   1014 -> "replay" (1015 options: 1016 right, 1017 wrong); 1016 -> "main" with "end";
//   1017 "fail" (a life, replay from 1015). Lines with animation ids: 1001, 1016 "waiter_wave",
//   1004, 1005 "waiter_nod". Its "bundles": the file "cafe.mp4" and the bundles "cafe_sounds"
//   (Tom_Hello of 1001, tom_bye of 1016) and "cafe_pictures" (avatar_tom, pic_coffee/cake/tea).
//   "102" plays Text, Options, Gap_Selection and ends at its last part.
// - Story "7" levels (they, and "102", download only the video the Game scene names): "701" (Text,
//   Build ending on "end" without a group), "702" trivia (Text,
//   Spelling).
// - Level "32" (story "1"): the onboarding level of IntroController: three Text parts, then one
//   Build part whose answers are indexed 1..3.
// - Storage (data/public/): Bundles/Android/Android (the manifest bundle: bundle names, one a line),
//   bundles (asset paths, one a line) "cafe_sounds", "cafe_pictures" and LoadBundleTest's
//   "test_audio" (suitcase), "character_avatars", "test_level", "test_anim" (test_anim_prefab);
//   files "cafe.mp4" and "hand.mp4".
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

public class ContentServer
{
	/// <summary>
	/// The folder served; by default the data/ folder copied next to the assembly.
	/// </summary>
	public static string DataFolder = Path.Combine(AppContext.BaseDirectory, "data");

	private HttpListener _listener;

	/// <summary>
	/// The API address, without a trailing slash, as ServerManager appends paths starting with "/".
	/// </summary>
	public string ApiUrl { get; private set; }

	/// <summary>
	/// The storage address, ending in "/public/", as ResourceManager appends "Bundles/Android/..."
	/// and file names.
	/// </summary>
	public string StorageUrl { get; private set; }

	public static void Main(string[] args)
	{
		ContentServer server = Start(args.Length > 0 ? int.Parse(args[0]) : 0);
		Console.WriteLine("Content server stand-in: API " + server.ApiUrl + ", storage " + server.StorageUrl);
		Thread.Sleep(Timeout.Infinite);
	}

	/// <summary>
	/// Starts serving on 127.0.0.1; port 0 picks a free port.
	/// </summary>
	public static ContentServer Start(int port = 0)
	{
		for (int attempt = 0; ; attempt++)
		{
			int p = port;
			if (p == 0)
			{
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				p = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + p + "/");
			try
			{
				listener.Start();
			}
			catch (HttpListenerException)
			{
				listener.Close();
				if (port != 0 || attempt >= 10)
					throw;
				continue;
			}
			ContentServer server = new ContentServer();
			server._listener = listener;
			server.ApiUrl = "http://127.0.0.1:" + p;
			server.StorageUrl = server.ApiUrl + "/public/";
			Task.Run(server.Listen);
			return server;
		}
	}

	public void Stop()
	{
		_listener.Close();
	}

	private async Task Listen()
	{
		while (true)
		{
			HttpListenerContext context;
			try
			{
				context = await _listener.GetContextAsync();
			}
			catch (Exception)
			{
				return; // stopped
			}
			_ = Task.Run(() => Handle(context));
		}
	}

	private void Handle(HttpListenerContext context)
	{
		try
		{
			int status = 200;
			byte[] body = Answer(context.Request, ref status, out string type);
			context.Response.StatusCode = status;
			context.Response.ContentType = type;
			context.Response.ContentLength64 = body.Length;
			context.Response.OutputStream.Write(body, 0, body.Length);
		}
		catch (Exception e)
		{
			context.Response.StatusCode = 500;
			Console.Error.WriteLine("Content server stand-in: " + e);
		}
		context.Response.Close();
	}

	private byte[] Answer(HttpListenerRequest request, ref int status, out string type)
	{
		type = "application/json; charset=utf-8";
		string path = string.Join("/", request.Url.AbsolutePath.Split('/', StringSplitOptions.RemoveEmptyEntries));
		string method = request.HttpMethod;
		string json = null;

		if (path.StartsWith("public/") && method == "GET")
		{
			string root = Path.GetFullPath(Path.Combine(DataFolder, "public")) + Path.DirectorySeparatorChar;
			string file = Path.GetFullPath(Path.Combine(root, Uri.UnescapeDataString(path.Substring("public/".Length))));
			if (file.StartsWith(root) && File.Exists(file))
			{
				type = "application/octet-stream";
				return File.ReadAllBytes(file);
			}
		}
		else if (path == "api/stories/all" && method == "GET")
		{
			json = JsonArray(Read("stories.json"));
		}
		else if (path.StartsWith("api/stories/") && method == "GET")
		{
			json = Find(Read("stories.json"), path.Substring("api/stories/".Length));
		}
		else if (path == "api/levels/by-story" && (method == "POST" || method == "GET"))
		{
			json = StoryLevels(request.QueryString["storyID"], int.MaxValue);
		}
		else if (path.StartsWith("api/levels/") && method == "GET")
		{
			json = Find(Read("levels.json"), path.Substring("api/levels/".Length));
		}
		else if (path == "level" && method == "GET")
		{
			if (int.TryParse(request.QueryString["numOfLevels"], out int count))
				json = StoryLevels(request.QueryString["StoryId"], count);
		}
		else if (path == "get-all-settings" && method == "GET")
		{
			json = File.ReadAllText(Path.Combine(DataFolder, "settings.json"));
		}

		if (json == null)
		{
			status = 404;
			json = "{\"error\":\"Not found\"}";
		}
		return Encoding.UTF8.GetBytes(json);
	}

	/// <summary>
	/// The levels of a story in sortID order, at most count of them; null for an unknown story.
	/// </summary>
	private static string StoryLevels(string storyId, int count)
	{
		if (storyId == null || Find(Read("stories.json"), storyId) == null)
			return null;
		return JsonArray(Read("levels.json")
			.Where(level => Text(level, "storyId") == storyId)
			.OrderBy(level => level.GetProperty("sortID").GetInt32())
			.Take(count));
	}

	private static List<JsonElement> Read(string name)
	{
		using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(Path.Combine(DataFolder, name))))
			return document.RootElement.EnumerateArray().Select(item => item.Clone()).ToList();
	}

	private static string Find(IEnumerable<JsonElement> items, string id)
	{
		foreach (JsonElement item in items)
			if (Text(item, "id") == id)
				return item.GetRawText();
		return null;
	}

	private static string Text(JsonElement item, string key)
	{
		return item.TryGetProperty(key, out JsonElement value) ? value.ToString() : null;
	}

	private static string JsonArray(IEnumerable<JsonElement> items)
	{
		return "[" + string.Join(",", items.Select(item => item.GetRawText())) + "]";
	}
}
