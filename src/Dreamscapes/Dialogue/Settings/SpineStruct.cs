using Spine.Unity;

namespace Dreamscapes.Dialogue.Settings
{
    /// <summary>
    /// The Spine skeleton an actor's portrait is drawn with.
    /// </summary>
    [System.Serializable]
    public struct SpineStruct
    {
        public SkeletonDataAsset skeletonDataAsset;
    }
}
