/// <summary>
/// Names of the loader, menu and game scenes, kept as string constants.
/// </summary>
public static class SceneList
{
    public const string LOADER = "Loader";
    public const string MENU = "Menu";
    public const string GAME = "Game";
}
