/*
 * Property attribute with no members; ShowDialogueClip marks its TextToShow field with it.
 */
using UnityEngine;

namespace Slate
{
	public class DialogueIDAttribute : PropertyAttribute
	{

	}
}
