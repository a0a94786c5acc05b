/// <summary>
/// Button that only sets its main label, hiding the label when the string is null or empty.
/// </summary>
public class ControlButton : CustomButton
{
    public void Init(string str)
    {
        UpdateText(str);
    }
}
