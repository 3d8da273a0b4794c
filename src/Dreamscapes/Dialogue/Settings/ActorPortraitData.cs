namespace Dreamscapes.Dialogue.Settings
{
    /// <summary>
    /// An actor's portrait: its skeleton and the animation of each expression. A struct, so an
    /// actor missing from ActorDict reads as empty data instead of null.
    /// </summary>
    [System.Serializable]
    public struct ActorPortraitData
    {
        public ExpressionDict expressionDict;
        public SpineStruct spineStruct;
    }
}
