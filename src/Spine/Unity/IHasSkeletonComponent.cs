namespace Spine.Unity
{
	/// <summary>
	/// A component or object holding a reference to an <see cref="ISkeletonComponent"/>.
	/// </summary>
	public interface IHasSkeletonComponent
	{
		/// <summary>
		/// Exposes the owning skeleton component so helpers can reach it without knowing the
		/// concrete type.
		/// </summary>
		ISkeletonComponent SkeletonComponent { get; }
	}
}
