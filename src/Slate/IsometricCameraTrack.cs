/*
 * Empty actor-group track that camera follow, movement and zoom clips attach to.
 */
using UnityEngine;

namespace Slate
{
	[Category("SOLLERIO")]
	[Attachable(typeof(ActorGroup))]
	public class IsometricCameraTrack : CutsceneTrack {}
}
