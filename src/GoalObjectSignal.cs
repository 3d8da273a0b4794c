/*
 * A Zenject signal that hands each listener the fired IGoalObject.
 */
using Zenject;

public class GoalObjectSignal : Signal<GoalObjectSignal, IGoalObject>
{
}
