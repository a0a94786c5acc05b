/*
 * A predicate over a reflected method that returns true or false for each MethodInfo.
 */
using System.Reflection;

namespace LunarConsolePluginInternal
{
    public delegate bool ListMethodsFilter( MethodInfo method );
}
