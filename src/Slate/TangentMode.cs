/*
 * Tangent options for curve keys: editable, smooth, linear or constant.
 */
namespace Slate
{
	public enum TangentMode {
		Editable,
		Smooth,
		Linear,
		Constant
	}
}
