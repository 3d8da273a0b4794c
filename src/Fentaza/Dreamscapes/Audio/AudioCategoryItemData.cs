using System;

namespace Fentaza.Dreamscapes.Audio
{
    /// <summary>
    /// Names one sound effect: audioItem is the name of a clip in SFXManager.sfxClips.
    /// </summary>
    [Serializable]
    public class AudioCategoryItemData
    {
        public string audioItem;
    }
}
