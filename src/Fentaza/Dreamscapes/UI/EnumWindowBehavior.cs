/*
 * Window display modes: None, which is the default, Overlay or Replace.
 */
namespace Fentaza.Dreamscapes.UI
{
	public enum EnumWindowBehavior
	{
		None,
		Overlay,
		Replace
	}
}
