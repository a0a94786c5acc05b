using UnityEngine;

/// <summary>
/// What the scenes hand on to each other: the chosen story and level, the speaking setting and
/// which levels are passed. The setting and the passed levels are kept in PlayerPrefs.
/// </summary>
public static class GameManager
{
	public static StoryData currentStory;
	public static LevelData currentLevel;

	/// <summary>
	/// On unless the player switches it off in the menu.
	/// </summary>
	public static bool enableSpeakingExercises
	{
		get { return PlayerPrefs.GetInt("enable_speaking", 1) == 1; }
		set { PlayerPrefs.SetInt("enable_speaking", value ? 1 : 0); }
	}

	public static void PassLevel(string id)
	{
		PlayerPrefs.SetInt("level_passed_" + id, 1);
	}

	public static bool LevelPassed(string id)
	{
		return PlayerPrefs.GetInt("level_passed_" + id, 0) == 1;
	}
}
