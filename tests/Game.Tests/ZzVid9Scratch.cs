using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class ZzVid9Scratch : GameTest
{
	readonly ITestOutputHelper _out;
	public ZzVid9Scratch(ITestOutputHelper o) { _out = o; }

	[Fact]
	public void Explore()
	{
		string body = null;
		ServerManager.GetLevelById("101", (ok, text) => body = text);
		EngineHost.RunWhilePending();
		var level = new ContentParser().ParseLevelData((Hashtable)JSON.JsonDecode(body));
		level.levelParts = level.levelParts.SkipWhile(p => p.id != "1009").ToArray();
		GameManager.currentLevel = level;
		Load("Game");
		EngineHost.Run(2);
		_out.WriteLine(string.Join("\n", Logs.Where(l => !l.Contains("delay"))));
		_out.WriteLine(Screen);
	}
}
