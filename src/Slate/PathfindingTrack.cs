/*
 * Declares an empty Slate cutscene track that can be attached to actor groups.
 */
using UnityEngine;

namespace Slate
{
	[UniqueElement]
	[Category("SOLLERIO")]
	[Description("The Pathfinding Track works with the PathfindingAgent component")]
	[Attachable(typeof(ActorGroup))]
	public class PathfindingTrack : CutsceneTrack
	{
	}
}
