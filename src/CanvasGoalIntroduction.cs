/*
 * Shows the goal introduction: Start creates one intro panel per goal progress in the container.
 * When Play is clicked, the game moves to the animation state, and the tutorial canvas is also
 * shown when the level has an entity tutorial the player has not seen.
 */
using Fentaza.Dreamscapes;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class CanvasGoalIntroduction : MonoBehaviour
{
    [Inject] private BookKeepingMatchThreeData bookKeepingMatchThreeData;
    [Inject] private GameController _gameController;

    public GameObject   panelGoalIntroductionPrefab;
    public Transform    panelGoalIntroductionContainer;
    public GameObject   canvasTutorial;

    void Start()
    {
        int goalsCount          = bookKeepingMatchThreeData.goalProgresses.Count;
        for (int i = 0; i < goalsCount; i++)
        {
            PanelGoalIntro goalIntro    = Instantiate(panelGoalIntroductionPrefab, panelGoalIntroductionContainer).GetComponent<PanelGoalIntro>();
            goalIntro.SetGoal(bookKeepingMatchThreeData.goalProgresses[i]);
        }
    }

    public void ClickPlayButton()
    {
        _gameController.ChangeGameState(GameState.ON_ANIMATION);

        if (bookKeepingMatchThreeData.hasUnseenEntityTutorial)
        {
            canvasTutorial.SetActive(true);
        }
    }
}
