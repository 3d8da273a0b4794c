/*
 * Asset describing a tutorial sequence: an id, an ordered list of TutorialData steps, a
 * trigger-on-start flag and a level requirement, all exposed read-only. FormerlySerializedAs keeps
 * values saved under the older field names.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.Serialization;

namespace Fentaza.Dreamscapes.Tutorial
{
	[CreateAssetMenu(menuName = "Dreamscapes/Tutorial Data/Level Based Environment Tutorial Sequence Data", fileName = "Level Based Environment Tutorial Sequence Data")]
	public class EnvironmentTutorialSequenceData : ScriptableObject
	{
		[SerializeField]
		string id;
		[SerializeField]
		[FormerlySerializedAs("tutorialDataList")]
		List<TutorialData> tutorialSteps = null;
		[SerializeField]
		private bool triggerOnStart;
		[SerializeField]
		[FormerlySerializedAs("LevelRequirement")]
		private int levelRequirement = -1;

		public string Id
		{
			get
			{
				// An empty or null id falls back to the asset's name, so Id is never empty.
				return !string.IsNullOrEmpty(this.id) ? this.id : this.name;
			}
		}

		public int LevelRequirement
		{
			get { return this.levelRequirement; }
		}

		public List<TutorialData> TutorialSteps
		{
			get
			{
				return this.tutorialSteps;
			}
		}

		public bool TriggerOnStart
		{
			get { return this.triggerOnStart; }
		}
	}
}
