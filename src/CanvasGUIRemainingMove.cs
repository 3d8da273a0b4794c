/*
 * Shows a character animation once when the remaining rule limit falls to a configured threshold,
 * then hides it after a configured delay. Two signals feed one gate method. A limit change passes
 * the new limit, and a game state change passes the rule's current progress. The gate ignores
 * values above the threshold and stops a running animation on a win. Otherwise, it starts the
 * timed coroutine only during play after the tutorial, and it sets a flag so that later calls
 * return early.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Zenject;
using Fentaza;
using System.Collections;
using Fentaza.Dreamscapes;

public class CanvasGUIRemainingMove : PrefabBasedMono {

    [Inject]
    private RuleLimitChanged ruleLimitChanged;
    
    [Inject]
	private MatchThreeSetting matchThreeSetting;
    
    [Inject]
    private BookKeepingMatchThreeData bookKeepingMatchThreeData;

    [Inject]
    private GameRule gameRule;

    [Inject]
    private GameStateSignal gameStateSignal;
    
    [Inject]
    private GameController gameController;

    bool uiShown = false; // make sure we only show the UI once per game

    Coroutine coroutineAnimation;

    public AnimatorOnOff animatorOnOffCharacter;

    public override void Reset(){
		
	}

    /// <summary>
    /// Both signals are subscribed here and unsubscribed in OnDisable with the same handler
    /// references, so a disabled object gets no callbacks.
    /// </summary>
    private void OnEnable()
    {
        ruleLimitChanged.Listen(HandleRuleLimitChanged);
        gameStateSignal.Listen(HandleGameStateChanged);
    }

    private void OnDisable()
    {
        ruleLimitChanged.Unlisten(HandleRuleLimitChanged);
        gameStateSignal.Unlisten(HandleGameStateChanged);
    }

    void HandleRuleLimitChanged(float currLimit, float prevLimit)
    {
        ShowRemainingMoveUI(currLimit);
    }

    void HandleGameStateChanged(GameState newGameState)
    {
        ShowRemainingMoveUI(gameRule.currentProgress);
    }

    void ShowRemainingMoveUI(float currLimit)
    {
        // The comparison is strict: with a threshold of 5, a limit of 5 passes and a limit of 6
        // returns early.
        if(currLimit > matchThreeSetting.ruleLimitToShowRemainingMoveUI)
            return;

        // The win check comes before the once-only flag, so a win still cancels an animation that
        // is already playing and turns the character off.
        if (bookKeepingMatchThreeData.Win)
        {
            if (coroutineAnimation != null)
            {
                StopCoroutine(coroutineAnimation);
                coroutineAnimation = null;
                if (animatorOnOffCharacter != null)
                    animatorOnOffCharacter.Animate(false);
            }
            return;
        }

        if (uiShown)
            return;

        // other UI is showing
        if (gameController.currentGameState != GameState.PLAY)
            return;
        
        if (!bookKeepingMatchThreeData.tutorialEnd)
            return;

        uiShown = true;

        coroutineAnimation = StartCoroutine(Coroutine_ShowRemainingMoveUI());
    }

    IEnumerator Coroutine_ShowRemainingMoveUI()
    {
        if(animatorOnOffCharacter != null)
            animatorOnOffCharacter.Animate(true);

        yield return new WaitForSeconds(matchThreeSetting.remainingMoveShowDelay);

        if(animatorOnOffCharacter != null)
            animatorOnOffCharacter.Animate(false);
    }
}
