/*
 * Sequence trigger that passes validation only if the base checks pass and the player's current
 * level, cast to int, equals LevelRequirement.
 */
using UnityEngine;
using Zenject;

namespace Fentaza.Dreamscapes.Tutorial
{
	public class LevelBasedTriggerTutorialSequence : TriggerTutorialSequence
	{
		[Inject]
		protected PlayerStateData playerStateData = null;

		protected override bool CheckValid()
		{
			if (!base.CheckValid()) return false;

			return this.tutorialSequenceData.LevelRequirement == (int)this.playerStateData.level.Value;
		}
	}
}
