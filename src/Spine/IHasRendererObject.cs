namespace Spine
{
	/// <summary>
	/// Exposes an untyped renderer object from whatever implements it.
	/// </summary>
	public interface IHasRendererObject
	{
		object RendererObject { get; }
	}
}
