/*
 * Intro panel that shows one goal's icon, when it has one, and its description text.
 */
using Fentaza.Dreamscapes;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class PanelGoalIntro : MonoBehaviour
{
    public Image iconGoal;
    public Text textGoal;

    private GoalProgress _goal;
    
    public void SetGoal(GoalProgress goal)
    {
        _goal = goal;
        if (_goal.GoalIcon != null)
        {
            iconGoal.sprite = _goal.GoalIcon;
        }
        textGoal.text = _goal.GetGoalDescription();
    }
}
