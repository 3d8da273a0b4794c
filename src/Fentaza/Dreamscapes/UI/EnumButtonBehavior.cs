/*
 * Button actions over UI states: none, push, go to, or pop.
 */
namespace Fentaza.Dreamscapes.UI
{
	public enum EnumButtonBehavior
	{
		None,
		PushState,
		GoToState,
		PopState

	}
}
