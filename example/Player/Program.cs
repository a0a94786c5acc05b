// Plays the part of Unity's player: starts the content server stand-in, registers the scenes, loads
// one and lets a person (or a piped script) play it with text commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
	const string Help = "commands: screen | tap TEXT | say TEXT | drag TEXT DX DY | wait SECONDS | quit";

	public static int Main(string[] args)
	{
		var server = ContentServer.Start();
		Environment.SetEnvironmentVariable("CONTENT_API_URL", server.ApiUrl);
		Environment.SetEnvironmentVariable("CONTENT_STORAGE_URL", server.StorageUrl);
		Scenes.Register();
		Application.logMessageReceived += (condition, stackTrace, type) =>
		{
			if (type != LogType.Log) Console.WriteLine(type + ": " + condition);
			else Console.Error.WriteLine("Log: " + condition);
		};
		SceneManager.LoadScene(args.Length > 0 ? args[0] : "Loader");
		Console.WriteLine(Help);
		var shown = new List<string>();
		var line = "screen";
		do
		{
			var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			var rest = string.Join(" ", words.Skip(1));
			try
			{
				switch (words[0])
				{
					case "quit": server.Stop(); return 0;
					case "screen": shown = null; break;
					case "wait": EngineHost.Run(float.Parse(rest, CultureInfo.InvariantCulture)); break;
					case "tap": Act(rest, EngineHost.Tap); break;
					case "say": Say(rest); break;
					case "drag":
						var target = string.Join(" ", words.Skip(1).Take(words.Length - 3));
						var delta = new Vector2(float.Parse(words[words.Length - 2], CultureInfo.InvariantCulture), float.Parse(words[words.Length - 1], CultureInfo.InvariantCulture));
						Act(target, go => EngineHost.Drag(go, delta));
						break;
					default: Console.WriteLine(Help); break;
				}
			}
			catch (FormatException) { Console.WriteLine(Help); }
			EngineHost.RunWhilePending();
			var screen = EngineHost.ScreenLines();
			if (shown == null || !screen.SequenceEqual(shown))
			{
				Console.WriteLine("--- " + EngineHost.ActiveScene + " ---");
				foreach (var text in screen) Console.WriteLine("  " + text);
			}
			shown = screen;
		} while ((line = Console.ReadLine()) != null);
		server.Stop();
		return 0;
	}

	static void Act(string text, Action<GameObject> action)
	{
		var target = EngineHost.Find(text);
		if (target == null) Console.WriteLine("nothing shows \"" + text + "\"");
		else action(target);
	}

	/// <summary>Holds the microphone button, lets the microphone hear the text, releases after a second.</summary>
	static void Say(string text)
	{
		var button = EngineHost.SceneObjects().Select(go => go.GetComponent<MicrophoneButton>()).FirstOrDefault(b => b != null && b.gameObject.activeInHierarchy);
		if (button == null) { Console.WriteLine("no microphone button on screen"); return; }
		EngineHost.Hold(button.gameObject, 1f, () => SpeechPluginStandIn.Hear(text));
		EngineHost.Run(0.5f);
	}
}
