/*
 * TutorialData subtype adding two inspector-configured UnityEvents, OnStartActions and
 * OnFinishActions.
 */
using UnityEngine;
using System;
using UnityEngine.Events;

namespace Fentaza.Dreamscapes.Tutorial
{
	[CreateAssetMenu(menuName = "Dreamscapes/Tutorial Data/Environment Tutorial Data", fileName = "Environment Tutorial Data")]
	public class EnvironmentTutorialData : TutorialData
	{
		public UnityEvent OnStartActions;
		public UnityEvent OnFinishActions;
	}
}
