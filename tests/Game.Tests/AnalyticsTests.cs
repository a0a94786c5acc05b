/*
 * Checks that each logged error and each logged exception adds exactly one analytics event, even
 * after the Menu scene has loaded twice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using Xunit;

public class AnalyticsTests : GameTest
{
	static int Events(string name) { return AnalyticsEvent.recorded.Count(e => e.Key == name); }

	[Fact]
	public void ALoggedErrorOrExceptionBecomesOneEventHoweverOftenTheMenuInitsAnalytics()
	{
		Load("Menu");
		Load("Menu");
		var loaded = new List<Sprite>();
		var loader = new EditorResourceLoader();
		loader.Load<Sprite>("avatar_mingming", loaded.Add);
		// The counts are taken after a successful load, so only the failed load and the exception
		// that follow are measured.
		int errors = Events("error"), exceptions = Events("exception");

		loader.Load<Sprite>("avatar_nobody", loaded.Add);
		Debug.LogException(new InvalidOperationException("broken"));

		// A sprite that cannot be found is still delivered to the callback, as null, after the
		// found one.
		Assert.Equal(new[] { "avatar_mingming", null }, loaded.Select(s => s == null ? null : s.name));
		Assert.Equal(errors + 1, Events("error"));
		Assert.Equal("No file with name avatar_nobody", AnalyticsEvent.recorded.Last(e => e.Key == "error").Value["log"]);
		Assert.Equal(exceptions + 1, Events("exception"));
	}
}
