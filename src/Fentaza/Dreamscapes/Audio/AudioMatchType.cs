namespace Fentaza.Dreamscapes.Audio
{
    /// <summary>
    /// The sound a match reserves in MatchPoolAudioControlSystem.
    /// </summary>
    public enum AudioMatchType
    {
        NORMAL_MATCH,
        MAKE_EXPLOSIVE
    }
}
