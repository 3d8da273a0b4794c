/*
 * Footer bar for the event screen. Each time it is enabled it hooks up its two buttons and shows
 * the player's level in the current periodic challenge, and it unhooks them when disabled. The
 * level button opens the generic loadout after storing a LoadoutEventData built from the
 * challenge's level, reward data, claimed rewards and a localized title. When the player has no
 * lives left, it opens the lives state instead. The back button loads the environment scene
 * through the loading screen.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Fentaza.Dreamscapes.UI
{
    public class FooterUIEventViewController : PrefabBasedMono
    {
        // STATIC CONSTRUCT
        // PUBLIC PROPERTIES
        public Button buttonBackToEnvironment;
        public Text labelLevel;
        public Button buttonLevel;

        [Inject]
        private ZenjectSceneLoader sceneLoader;

        [Inject]
        private LifeSystem lifeSystem;

        [Inject]
        private PlayerLevelProgressSystem playerLevelProgressSystem;

        [Inject]
        private PlayerPeriodicChallengeDataMutator playerPeriodicChallengeDataMutator;

        [Inject]
        private BookKeepingPlayerData bookKeepingPlayerData;

        [Inject]
        private BookKeepingMatchThreeLoadData bookKeepingMatchThreeLoadData;

        [Inject]
        private PeriodicChallengeSystem periodicChallengeSystem;

        [Inject]
        private UIEvent _uiEvent;

        [Inject]
        private LevelGoalModel levelGoalModel;

        // EXPOSED INSPECTOR FIELDS
        // PRIVATE AND PROTECTED FIELDS
        // PRIVATE AND PROTECTED METHODS

        // UNITY CALLBACKS
        // This is an override method
        public override void Reset()
        {
        }

        /// <summary>
        /// Listeners are added here and removed in OnDisable, so repeated enable cycles don't stack
        /// duplicate handlers.
        /// </summary>
        private void OnEnable()
        {
            buttonLevel.onClick.AddListener(HandleLevelButtonClick);
            buttonBackToEnvironment.onClick.AddListener(HandleBackToEnvironment);

            UpdateView();
        }

        private void OnDisable()
        {
            buttonLevel.onClick.RemoveListener(HandleLevelButtonClick);
            buttonBackToEnvironment.onClick.RemoveListener(HandleBackToEnvironment);
        }

        // PUBLIC METHODS
        private void UpdateView()
        {
            labelLevel.text = playerLevelProgressSystem.GetLevelValue(periodicChallengeSystem.CurrentChallengeID).ToString();
        }

        private void HandleLevelButtonClick()
        {
            // Only a positive life count for the current challenge ID leads to the loadout.
            if ((int)lifeSystem.CurrentLife(periodicChallengeSystem.CurrentChallengeID).Value > 0)
            {
                string challengeId = periodicChallengeSystem.CurrentPeriodicChallengeData.periodicChallengeData.configData.periodicChallengeId;
                PlayerPeriodicChallengeData challengeData = playerPeriodicChallengeDataMutator.GetPeriodicChallengeData(challengeId);

                // The title format receives the challenge level and the challenge's MaxLevel as
                // its two arguments.
                string customTitle = string.Format(LocalizationWrapper.GetTranslation("UI-new/loadout_event/window/title"),
                  challengeData.level, periodicChallengeSystem.CurrentPeriodicChallengeData.periodicChallengeData.MaxLevel);

                // The data is stored on the shared load data before GoToState is triggered. Its
                // rewarded-level position is the level minus one, and its second action pops the
                // UI state.
                bookKeepingMatchThreeLoadData.currentLoadoutData = new LoadoutEventData(levelGoalModel, false).
                  WithRewardedLevelList((int)challengeData.level.Value - 1, periodicChallengeSystem.CurrentPeriodicChallengeData.periodicChallengeData.levelRewardData, challengeData.claimRewardList.ToStringList()).
                  WithCustomTitle(customTitle).WithCustomTargetScene("07-Match-Three-Event").
                  WithAction(null, () =>
                  {
                      _uiEvent.TriggerChangeActiveState(EnumButtonBehavior.PopState, EnumState.None);
                  });

                _uiEvent.TriggerChangeActiveState(EnumButtonBehavior.GoToState, EnumState.Generic_Loadout);
            }
            else
            {
                _uiEvent.TriggerChangeActiveState(EnumButtonBehavior.GoToState, EnumState.Lives);
            }
        }

        private void HandleBackToEnvironment()
        {
            SceneLoaderWrapper.LoadLoadingScreenToScene("04-Environment", sceneLoader);
        }
    }
}
