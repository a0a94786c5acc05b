// Stands in for the Lunar Console plug-in's console variable class, named only: the game's
// scripts mention it (CVarChangedDelegate) but never use it.
namespace LunarConsolePlugin
{
	public class CVar
	{
	}
}
