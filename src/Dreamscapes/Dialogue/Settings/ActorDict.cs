using AdvancedInspector;

namespace Dreamscapes.Dialogue.Settings
{
    /// <summary>
    /// Portrait data by actor id, as the dialogue metadata names the actor.
    /// </summary>
    [System.Serializable]
    public class ActorDict : UDictionary<string, ActorPortraitData>
    {
    }
}
