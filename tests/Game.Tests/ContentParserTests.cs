/*
 * Decodes JSON text with JSON.JsonDecode and hands the resulting ArrayList to ContentParser, then
 * checks the parsed levels and stories. The tests cover sorting by sortID, zero-based answer
 * indexes, unknown keys that are logged and skipped, and null values that are left unset. A
 * non-numeric sortID throws a FormatException for the whole list.
 */
using System;
using System.Collections;
using System.Linq;
using Xunit;

public class ContentParserTests : GameTest
{
	static LevelData[] Parse(string json) { return new ContentParser().ParseLevels((ArrayList)JSON.JsonDecode(json)); }

	[Fact]
	public void LevelsAndPartsAreSortedIndexesMadeZeroBasedAndUnknownKeysSkipped()
	{
		var levels = Parse(@"[{""id"":""b"",""sortID"":2,""levelParts"":[]},
			{""id"":""a"",""sortID"":1,""colour"":""red"",""levelParts"":[
				{""id"":""p2"",""sortID"":2,""typeID"":0,""answers"":[{""text"":""I"",""index"":1},{""text"":""am"",""index"":""x""}],
				 ""translations"":[{""text"":""我""}]},
				{""id"":""p1"",""sortID"":1,""typeID"":0}]}]");

		// The levels come out in sortID order (1 before 2), not in JSON order, and so do their
		// parts.
		Assert.Equal(new[] { "a", "b" }, levels.Select(l => l.id));
		Assert.Equal(new[] { "p1", "p2" }, levels[0].levelParts.Select(p => p.id));
		var answers = levels[0].levelParts[1].answers;
		// Index 1 becomes 0, and the non-numeric index "x" becomes -1 without failing the parse.
		Assert.Equal(new[] { 0, -1 }, answers.Select(a => a.index));
		Assert.Equal("我", levels[0].levelParts[1].fullTranslation[0].text);
		// The unknown key colour is only logged, and the rest of the level still parses.
		Assert.Contains("Error: Undefined key (colour) for level data!", Logs);
	}

	[Fact]
	public void NullValuesAreLeftUnsetAndTheListStillParses()
	{
		var stories = new ContentParser().ParseStories((ArrayList)JSON.JsonDecode(@"[{""id"":""4"",""title"":""Coffee Shop"",""updatedBy"":null}]"));
		Assert.Equal("Coffee Shop", stories.Single().title);

		var levels = Parse(@"[{""id"":""a"",""sortID"":1,""levelParts"":null},
			{""id"":""b"",""sortID"":2,""levelParts"":[{""id"":""p1"",""sortID"":1,""nextGroupID"":null,""fullAnswer"":null}]}]");
		Assert.Null(levels[0].levelParts);
		Assert.Null(levels[1].levelParts.Single().nextGroupId);
	}

	[Fact]
	public void MalformedNumberAbortsTheList()
	{
		// Unlike a bad answer index, a sortID that is not a number throws, and no levels are
		// returned.
		Assert.Throws<FormatException>(() => Parse(@"[{""id"":""a"",""sortID"":""first""}]"));
	}
}
