namespace Spine.Unity
{
	/// <summary>
	/// A component or object holding a reference to a SkeletonDataAsset.
	/// </summary>
	public interface IHasSkeletonDataAsset
	{
		/// <summary>
		/// Shared skeleton data source for anything that can build or inspect a skeleton.
		/// </summary>
		SkeletonDataAsset SkeletonDataAsset { get; }
	}
}
