/// <summary>
/// Layout element view for the win-streak widget that adds nothing to its base view.
/// </summary>
public class WidgetWinStreakLayoutElementView : WidgetEventLayoutElementView
{


    public WidgetWinStreakLayoutElementView() : base()
    {
    }

    public override void Reset()
    {
    }
}
