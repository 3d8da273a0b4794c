/*
 * Declares a Zenject signal that carries a button behavior and a state value.
 */
using UnityEngine;
using Zenject;
using Fentaza.Dreamscapes.UI;

namespace Fentaza.Dreamscapes
{
	public class ChangeStateSignal : Signal<ChangeStateSignal, EnumButtonBehavior, EnumState>
	{
	}
}
