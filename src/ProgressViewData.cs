/// <summary>
/// Plain holder of current and maximum progress; the parameterless constructor leaves both at zero.
/// </summary>
public class ProgressViewData
{
    public int levelProgress;
    public int maxProgress;

    public ProgressViewData()
    {
    }

    public ProgressViewData(int levelProgress, int maxProgress)
    {
        this.levelProgress = levelProgress;
        this.maxProgress = maxProgress;
    }
}
