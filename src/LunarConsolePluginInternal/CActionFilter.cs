// CActionFilter.cs
//
// Represents a filter for C actions
//


namespace LunarConsolePluginInternal
{
    /// <summary>
    /// Returns true for each CAction that should be kept in a filtered list.
    /// </summary>
    delegate bool CActionFilter( CAction action );
}
