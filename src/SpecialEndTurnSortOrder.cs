/*
 * Static end-turn order values for the special end-turn steps. WATER_STREAM defaults to 0, and
 * CLOVER_RECEIVER and HOPPLER share the value 3.
 */
using Fentaza.Dreamscapes;
using UnityEngine;
using Zenject;

public static class SpecialEndTurnSortOrder
{
	public static int END_TURN_ORDER_WATER_STREAM;
	public static int END_TURN_ORDER_COLOR_SWITCHER = 1;
	public static int END_TURN_ORDER_CHOCOLATE      = 2;
	public static int END_TURN_ORDER_CLOVER_RECEIVER = 3;
	/// <summary>
	/// The fields are static but not readonly, so other code can reassign them at runtime.
	/// </summary>
	public static int END_TURN_ORDER_HOPPLER        = 3;
}
