/*
 * Callback signatures for messages that arrive either as a raw string or as key-value pairs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace LunarConsolePlugin
{
    delegate void LunarConsoleNativeMessageCallback( string message );
    delegate void LunarConsoleNativeMessageHandler( IDictionary<string, string> data );
}
