/*
 * Two stripe orientations; VERTICAL is zero and so the default.
 */
namespace Fentaza.Dreamscapes
{
	public enum StripeDirection
	{
		VERTICAL,
		HORIZONTAL
	}
}
