/*
 * A predicate that accepts or rejects a reflected Type.
 */
using System;

namespace LunarConsolePluginInternal
{
    public delegate bool ReflectionTypeFilter( Type type );
}
