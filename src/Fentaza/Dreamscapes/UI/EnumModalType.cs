/*
 * Kinds of modal a window can be; None is the default.
 */
namespace Fentaza.Dreamscapes.UI
{
	public enum EnumModalType
	{
		None,
		DialogChoice,
		DialogConfirmation,
		Notification
	}
}
