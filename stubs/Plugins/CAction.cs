// Stands in for the Lunar Console plug-in's console action class, named only: the game's
// scripts mention it (CActionFilter) but never use it.
namespace LunarConsolePluginInternal
{
	public class CAction
	{
	}
}
