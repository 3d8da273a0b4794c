/*
 * Adds no members; it differs from EnvironmentTutorialData only by its type and its asset menu
 * entry.
 */
using System;
using UnityEngine;

namespace Fentaza.Dreamscapes.Tutorial
{
	[CreateAssetMenu(menuName = "Dreamscapes/Tutorial Data/Level Based Environment Tutorial Data", fileName = "Level Based Environment Tutorial Data")]
	public class LevelBasedEnvironmentTutorialData : EnvironmentTutorialData
	{
	}
}
