namespace Spine.Unity.Playables
{
    /// <summary>
    /// Delegate type for handlers that receive a single Spine Event.
    /// </summary>
    public delegate void SpineEventDelegate(Event e);
}
