/// <summary>
/// UIElement subclass with no members of its own, giving containers a distinct component type.
/// </summary>
public class ElementContainer : UIElement
{
}
