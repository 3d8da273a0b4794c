using AdvancedInspector;
using Fentaza.Dreamscapes;

namespace Dreamscapes.Dialogue.Settings
{
    /// <summary>
    /// Portrait animation name for each expression of one actor.
    /// </summary>
    [System.Serializable]
    public class ExpressionDict : UDictionary<ActorExpression, string>
    {
    }
}
