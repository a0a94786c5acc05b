/*
 * Gesture values: either none or a downward swipe.
 */
namespace LunarConsolePlugin
{
    public enum Gesture {
        None,
        SwipeDown
    }
}
