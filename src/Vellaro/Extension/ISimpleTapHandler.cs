using HedgehogTeam.EasyTouch;

namespace Vellaro.Extension
{
    /// <summary>
    /// A component that reacts when its object is picked by an EasyTouch simple tap.
    /// </summary>
    public interface ISimpleTapHandler
    {
        void OnSimpleTap(Gesture gesture);
    }
}
