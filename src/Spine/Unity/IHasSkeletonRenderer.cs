namespace Spine.Unity
{
	/// <summary>
	/// Implemented by anything that exposes its SkeletonRenderer reference.
	/// </summary>
	public interface IHasSkeletonRenderer
	{
		SkeletonRenderer SkeletonRenderer { get; }
	}
}
