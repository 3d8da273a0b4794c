using Zenject;

/// <summary>
/// Carries the new and the previous rule limit (moves or time left).
/// </summary>
public class RuleLimitChanged : Signal<RuleLimitChanged, float, float>
{
}
