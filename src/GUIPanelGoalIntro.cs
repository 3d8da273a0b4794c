/*
 * Fills one goal card for the level intro and for the out-of-moves dialog. SetGoal shows a Goal's
 * target before play. SetGoalProgress shows a live GoalProgress, either as its full target or,
 * with showResult, as the success icon or the amount left. Both methods pick the icon the same
 * way.
 */
using Fentaza.Dreamscapes;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class GUIPanelGoalIntro : MonoBehaviour
{
    [Inject] private GoalSpriteMapData goalSpriteMapData;

    private Goal _goal;
    private GoalProgress _goalProgress;
    
    public Image iconGoal;
    public Text textGoal;
    public Image iconSuccess;
    public Image iconFailed;

    public void SetGoal(Goal goal)
    {
        _goal = goal;

        var objectSpriteData = goalSpriteMapData.GetGoalObjectData(goal.dataTarget);
        
        // Icon choice: the sprite map's override first, then the goal's own icon; with neither,
        // the prefab's sprite stays.
        var goalIcon = objectSpriteData.overideGoalIcon;

        if (goalIcon == null && _goal.goalIcon != null)
        {
            goalIcon = _goal.GoalIcon;
        }

        if (goalIcon != null)
        {
            iconGoal.sprite = goalIcon;
        }

        if (textGoal != null)
        {
            textGoal.enabled = true;
            textGoal.text = _goal.target.ToString();
        }
    }

    public void SetGoalProgress(GoalProgress goalProgress, bool showResult = false)
    {
        _goalProgress = goalProgress;
        var objectSpriteData = goalSpriteMapData.GetGoalObjectData(goalProgress.goal.dataTarget);
        
        var goalIcon = objectSpriteData.overideGoalIcon;

        if (goalIcon == null && _goalProgress.GoalIcon != null)
        {
            goalIcon = _goalProgress.GoalIcon;
        }

        if (goalIcon != null)
        {
            iconGoal.sprite = goalIcon;
        }

        // With showResult a finished goal hides the number and shows the success icon; an
        // unfinished one shows what is left, so Target 30 with progress 12 shows 18.
        if (showResult)
        {
            if (_goalProgress.IsCompleted)
            {
                textGoal.enabled = false;
                iconSuccess.enabled = true;
                iconFailed.enabled = false;
            }
            else
            {
                iconSuccess.enabled = false;
                iconFailed.enabled = false;
                textGoal.enabled = true;
                textGoal.text = (_goalProgress.Target - _goalProgress.progress).ToString();
            }
        }
        else
        {
            // Without a result the card reads like the intro and shows Target, not the remainder.
            iconSuccess.enabled = false;
            iconFailed.enabled = false;

            if (textGoal != null)
            {
                textGoal.enabled = true;
                textGoal.text = _goalProgress.Target.ToString();
            }
        }
    }
}
