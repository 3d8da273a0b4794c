/*
 * Distinguishes cutscenes tied to before versus after a decoration.
 */
namespace Fentaza.Dreamscapes.Cinematics.Manager
{
	public enum CutsceneType
	{
		PreDecorate,
		PostDecorate
	}
}
