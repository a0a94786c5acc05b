using UnityEngine.SceneManagement;

/// <summary>
/// Loads scenes by name for the menus and the intro.
/// </summary>
public static class SceneLoader
{
	public static void LoadScene(string name)
	{
		SceneManager.LoadScene(name);
	}
}
