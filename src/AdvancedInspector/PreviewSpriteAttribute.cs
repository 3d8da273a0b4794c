/*
 * Declares an attribute that adds no members beyond its parameterless base constructor.
 */
namespace AdvancedInspector
{
	public class PreviewSpriteAttribute : FieldAttribute
	{
		public PreviewSpriteAttribute() : base() {}
	}
}
