/*
 * Goal widget that shows a goal's icon and either its progress count or, once the goal is
 * completed, a check mark. Receive redraws from the stored goal.
 */
using Fentaza.Dreamscapes;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class PanelGoal : MonoBehaviour
{
    public Image imageGoal;
    public Text textProgress;
    public Image imageCheck;

    public GoalProgress goalProgress { get; private set; }

    private void Reset()
    {
        imageGoal = transform.Find("Goal Icon").GetComponent<Image>();
        textProgress = transform.Find("Text Progress").GetComponent<Text>();
        imageCheck = transform.Find("Check Icon").GetComponent<Image>();
    }

    public void SetGoalProgress(GoalProgress goalProg)
    {
        goalProgress = goalProg;
        // A goal without an icon keeps whatever sprite the image already had.
        if (goalProgress.GoalIcon != null)
        {
            imageGoal.sprite = goalProgress.GoalIcon;
        }

        RefreshUI();
    }

    private void RefreshUI()
    {
        if (goalProgress != null)
        {
            if (goalProgress.IsCompleted)
            {
                textProgress.enabled = false;
                imageCheck.enabled = true;
            }
            else
            {
                imageCheck.enabled = false;
                textProgress.enabled = true;
                // Both values print with no decimals; for example, progress 3 of target 10 shows
                // 3/10.
                textProgress.text = string.Format("{0:0}/{1:0}", goalProgress.progress, goalProgress.Target);
            }
        }
    }

    public void Receive()
    {
        RefreshUI();
    }
}
