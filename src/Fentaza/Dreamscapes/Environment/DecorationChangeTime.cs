/*
 * Two timing options for a decoration change: before or after.
 */
namespace Fentaza.Dreamscapes.Environment
{
	public enum DecorationChangeTime
	{
		ChangeBefore,
		ChangeAfter
	}
}
