using Zenject;

namespace Fentaza.Dreamscapes.GlobalSignal
{
    /// <summary>
    /// Carries the save key and whether it was a save or a load.
    /// </summary>
    public class SaveLoadFinishSignal : Signal<SaveLoadFinishSignal, string, AnalyticsConst.SaveLoadType>
    {
    }
}
