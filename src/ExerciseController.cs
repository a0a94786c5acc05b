/// <summary>
/// Passes each answer and validation request straight to the assigned handler.
/// </summary>
public class ExerciseController
{
    public ExerciseHandler handler;

    public void OnAnswer(ContentButton button)
    {
        handler.OnAnswer(button);
    }

    public void ValidateAnswer()
    {
        handler.ValidateAnswer();
    }
}
