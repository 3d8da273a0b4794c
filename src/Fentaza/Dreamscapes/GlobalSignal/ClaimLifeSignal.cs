using Zenject;

namespace Fentaza.Dreamscapes.GlobalSignal
{
    /// <summary>
    /// Carries the number of lives claimed from the inbox.
    /// </summary>
    public class ClaimLifeSignal : Signal<ClaimLifeSignal, int>
    {
    }
}
