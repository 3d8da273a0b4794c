/*
 * A post-start step that applies the loadout rewarded-ad bonus moves when a match-three level
 * begins. In the GAMEPLAY scene with the bonus flag set, it fires the booster signal and adds the
 * configured move count to a move-limit rule. It then reports the bonus and clears the flag. It
 * waits for a time scaled by the move count and then stops after a single pass.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Fentaza.Dreamscapes
{
    public class LoadoutBonusRewardSystem : MatchThreePostStartBaseSystem
    {
        [Zenject.Inject] private MatchThreeRunningSystem _matchThreeRunningSystem;
       
        [Zenject.Inject] private GameRule _gameRule;
        
        [Zenject.Inject] private GameConfigGetter gameConfigGetter;
        
        [Zenject.Inject] private BookKeepingPlayerData bookKeepingPlayerData;
        [Zenject.Inject] private BookKeepingMatchThreeData bookKeepingMatchThreeData;
        
        [Zenject.Inject] private MatchThreeSignal.AddBonusMoveSignal _addBonusMoveSignal;
        [Zenject.Inject] private MatchThreeSignal.UseBoosterRvSignal _useBoosterRvSignal;
        
        [Zenject.Inject] private MatchThreeSetting matchThreeSetting;

        private float viewDuration = 1.0f;
        
        public override void OnSystemFinished()
        {
        }

        public override IEnumerator OnSystemRunning()
        {
            if (bookKeepingPlayerData.isUsingLoadoutAdsBonus.Value)
            {
                // The scene name must match exactly, so the event gameplay scene never gets the
                // bonus here.
                if (SceneManager.GetActiveScene().name == SOLLERIOConstants.Scenes.Productions.GAMEPLAY)
                {
                    _useBoosterRvSignal.Fire(bookKeepingPlayerData.isUsingLoadoutAdsBonus.Value);

                    int bonusMoves = (int) gameConfigGetter.GameConfig_LoadoutRewardedAds_GetMoveAddedAmount().Value;
                    
                    if (_gameRule is MoveLimitRule)
                    {
                        _gameRule.currentProgress += bonusMoves;
                        
                        // analytics
                        _addBonusMoveSignal.Fire(AnalyticsConst.AddBonusMoveSource.LOADOUT_ADS,bonusMoves);
                        
                        // The flag is cleared only when moves were added; with any other rule it
                        // stays set.
                        bookKeepingPlayerData.SetIsUsingLoadoutAdsBonus(false);
                    }
                    // Example: ruleLimitDelay 0.1 and 5 bonus moves wait 0.1 × 5 + 1.0 = 1.5
                    // seconds.
                    yield return new WaitForSeconds(matchThreeSetting.ruleLimitDelay * bonusMoves + viewDuration);
                }
            }

            yield return null;
            // Ends the base class loop, so OnSystemRunning runs once per execution.
            StopAction();
        }

        public override void OnSystemStart()
        {
        }
    }
}
