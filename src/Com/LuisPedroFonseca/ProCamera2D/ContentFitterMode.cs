/*
 * Names three content-fitting modes: keep aspect ratio, fix the width, or fix the height.
 */
namespace Com.LuisPedroFonseca.ProCamera2D
{
	public enum ContentFitterMode
	{
		AspectRatio,
		FixedWidth,
		FixedHeight
	}
}
