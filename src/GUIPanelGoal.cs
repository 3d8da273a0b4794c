/*
 * Shows one goal in the in-game goal bar. SetGoalProgress stores the GoalProgress, picks its icon
 * and draws it, and Receive later redraws from that same stored object after progress changes. A
 * completed goal swaps its counter for the success icon.
 */
using Fentaza.Dreamscapes;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class GUIPanelGoal : MonoBehaviour {
    [Inject]
    private GoalSpriteMapData goalSpriteMapData;

    public Image imageGoal;
    public Text textProgress;
    public Image iconSuccess;
    public Image iconFailed;

    public GoalProgress goalProgress { get; private set; }

    private void Reset()
    {
        imageGoal = transform.Find("GoalIcon").GetComponent<Image>();
        textProgress = transform.Find("Text").GetComponent<Text>();
        iconSuccess = transform.Find("SuccessIcon").GetComponent<Image>();
        iconFailed = transform.Find("FailedIcon").GetComponent<Image>();
    }

    public void SetGoalProgress(GoalProgress goalProg)
    {
        goalProgress = goalProg;

        var objectSpriteData = goalSpriteMapData.GetGoalObjectData(
                goalProg.goal.dataTarget);
        
        // The sprite map's override wins, then the goal's own icon; if both are null the Image
        // keeps the sprite it already had.
        var goalIcon = objectSpriteData.overideGoalIcon;

        if (goalIcon == null && goalProgress.GoalIcon != null) {
            goalIcon = goalProgress.GoalIcon;
        }

        if (goalIcon != null) {
            imageGoal.sprite = goalIcon;
        }

        RefreshUI();
    }

    private void RefreshUI()
    {
        // Receive before any SetGoalProgress leaves the panel as it is.
        if (goalProgress != null)
        {
            if (goalProgress.IsCompleted)
            {
                textProgress.enabled = false;
                iconSuccess.enabled = true;
            }
            else
            {
                iconSuccess.enabled = false;
                textProgress.enabled = true;
                // Shows what is left, not what is done, as a whole number: Target 20 with progress
                // 7 shows "13".
                textProgress.text = string.Format("{0:0}",
                        goalProgress.Target - goalProgress.progress);
            }
        }
    }

    public void Receive()
    {
        RefreshUI();
    }
}
