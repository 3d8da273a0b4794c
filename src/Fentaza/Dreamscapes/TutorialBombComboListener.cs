/*
 * Reports the bomb combo tutorial's outcome: on Start it fires the tutorial start signal and
 * listens for bomb despawns. The first qualifying bomb finishes the tutorial with YES and destroys
 * the object; if the object is destroyed before one arrives, OnDestroy reports NO.
 */
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.MatchThreeSignal;
using UnityEngine;
using Zenject;

namespace Fentaza.Dreamscapes
{
    public class TutorialBombComboListener : MonoBehaviour
    {
        [Inject] BombDespawnedSignal bombDespawnedSignal;
        [Inject] GlobalSignal.TutorialStartSignal tutorialStartSignal;
        [Inject] GlobalSignal.TutorialFinishedSignal tutorialFinishSignal;

        private bool tutorialTriggered;

        // Use this for initialization
        void Start()
        {
            tutorialStartSignal.Fire("BOMB_COMBO");
            bombDespawnedSignal.Listen(OnBombDespawned);
        }

        private void OnDestroy()
        {
            if (tutorialTriggered == false)
            {
                tutorialFinishSignal.Fire("BOMB_COMBO", AnalyticsConst.TutorialResult.NO);
            }

            bombDespawnedSignal.Unlisten(OnBombDespawned);
        }

        private void OnBombDespawned(AnalyticsConst.BombType bombType, AnalyticsConst.BombSource bombSource)
        {
            // ARCHER, CLOWN, MUSICIAN and NONE are ignored; any other bomb type completes the
            // tutorial.
            switch (bombType) //do not teach player using clown hat
            {
                case AnalyticsConst.BombType.ARCHER:
                case AnalyticsConst.BombType.CLOWN:
                case AnalyticsConst.BombType.MUSICIAN:
                case AnalyticsConst.BombType.NONE:
                    break;
                default:
                    // Set before Destroy so OnDestroy sees it and does not also fire the NO
                    // result.
                    tutorialTriggered = true;
                    tutorialFinishSignal.Fire("BOMB_COMBO", AnalyticsConst.TutorialResult.YES);
                    Destroy(gameObject);
                    break;
            }
        }
    }
}
