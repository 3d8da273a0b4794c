/// <summary>
/// Progress of a loading stream, passed with its progress signals. CurrentPercent is a fraction from
/// 0 to 1 of the way from min to max.
/// </summary>
public class ProgressNotifier
{
    private int max;
    private int min;
    private int current;

    public string CurrentMessage { get; private set; }

    public float CurrentPercent
    {
        get { return max > min ? (float)(current - min) / (max - min) : 1f; }
    }

    public ProgressNotifier(int max, int min, string message)
    {
        this.max = max;
        this.min = min;
        current = min;
        CurrentMessage = message;
    }

    public void Increment(int step, string message)
    {
        current = System.Math.Min(max, current + step);
        CurrentMessage = message;
    }

    public void Update(int value, int total, string message)
    {
        max = total;
        current = System.Math.Min(max, value);
        CurrentMessage = message;
    }

    public void Complete(string message)
    {
        current = max;
        CurrentMessage = message;
    }
}
