/*
 * Serializable delay and duration values for the win-level UI increase.
 */
using System;
using UnityEngine;

[Serializable]
public class MatchThreeSpecialUISetting
{
	public MatchThreeSpecialUISetting()
    {
	}

	public float winLevelUIIncreaseInitialDelay = 1f;
	public float winLevelUIIncreaseDuration = 1.5f;
}
