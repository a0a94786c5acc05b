/*
 * Value kinds and bit flags for console variables, plus the callback type used when one changes.
 */
using System;

namespace LunarConsolePlugin
{
    public enum CVarType {
        Boolean,
        Integer,
        Float,
        String
    }

    [Flags]
    public enum CFlags {
        None = 0,
        /// <summary>
        /// Hidden is 2 and NoArchive is 4, so the two flags can be combined in one value.
        /// </summary>
        Hidden = 1 << 1,
        NoArchive = 1 << 2,
    };

    public delegate void CVarChangedDelegate( CVar cvar );
}
