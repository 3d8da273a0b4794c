/*
 * Empty track under a director group that DialogueNameClip clips attach to.
 */
using UnityEngine;

namespace Slate
{
	[UniqueElement]
	[Category("SOLLERIO")]
	[Attachable(typeof(DirectorGroup))]
	[Description("The Dialogue Name Track is the track that use for change the name of conversation")]
	public class DialogueNameTrack : CutsceneTrack {}
}
