/*
 * Groups Zenject signal types as nested classes; each one declares only its payload types, such as
 * reward day data, a string, a string with a bool, or nothing.
 */
using UnityEngine;
using Zenject;
using Fentaza.Dreamscapes.Environment;

namespace Fentaza.Dreamscapes
{
	public class EnvironmentSignal
	{
		public class RewardDaySignal : Signal<RewardDaySignal, RewardDayData>
		{
		}

		public class ChangeDecorationSignal : Signal<ChangeDecorationSignal>
		{
		}

		public class DecorateBeginSignal : Signal<DecorateBeginSignal, string>
		{
		}

		/// <summary>
		/// Carries a string and a bool.
		/// </summary>
		public class DecorateFinishSignal : Signal<DecorateFinishSignal, string, bool>
		{
		}

		public class DecorateStateBeginSignal : Signal<DecorateStateBeginSignal, string>
		{
		}

		public class DecorateStateFinishSignal : Signal<DecorateStateFinishSignal, string>
		{
		}

		/// <summary>
		/// Carries the id of the quest whose decoration is to be edited.
		/// </summary>
		public class DecorateEditSignal : Signal<DecorateEditSignal, string>
		{
		}
	}
}
