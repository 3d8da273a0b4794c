using HedgehogTeam.EasyTouch;

namespace Vellaro.Extension
{
    /// <summary>
    /// A component that reacts when a long tap starts on its object.
    /// </summary>
    public interface ILongTapStartHandler
    {
        void OnLongTapStart(Gesture gesture);
    }
}
