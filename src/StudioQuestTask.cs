/// <summary>
/// One quest goal: a type plus a string identifier that gameplay events match against, a counter
/// starting at zero, and a target. It is complete once the counter reaches or passes endCounter.
/// </summary>
public class StudioQuestTask
{
    public StudioQuestType type { get; set; }

    public string identifier { get; set; }

    public int counter { get; set; }

    public int endCounter { get; set; }

    public StudioQuestTask()
    {
        counter = 0;
    }

    public bool IsCompleted()
    {
        return counter >= endCounter;
    }

    public override string ToString()
    {
        return string.Format("[WelrinorQuestTask: type={0}, identifier={1}, counter={2}, endCounter={3}]", type, identifier, counter, endCounter);
    }
}
