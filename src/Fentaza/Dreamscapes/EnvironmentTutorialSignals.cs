/*
 * Nests Zenject signal types; SignalOnTriggerStep carries two strings and two Action callbacks,
 * while the others carry one string.
 */
using UnityEngine;
using Zenject;
using System;
using Fentaza.Dreamscapes.Environment;

namespace Fentaza.Dreamscapes
{
	public class EnvironmentTutorialSignals
	{
		public class SignalOnTriggerSequence : Signal<SignalOnTriggerSequence, string>
		{

		}

		public class SignalOnTriggerStep : Signal<SignalOnTriggerStep, string, string, Action, Action>
		{

		}

		public class SignalTriggerTutorialStep : Signal<SignalTriggerTutorialStep, string>
		{

		}
	}
}
