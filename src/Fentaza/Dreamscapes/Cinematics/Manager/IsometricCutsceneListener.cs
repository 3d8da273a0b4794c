/*
 * Shows or hides this object's eight-direction character animator in response to the
 * cutscene-begin event. This sits on top of the Cutscene start and stop subscriptions of its base
 * listener. Awake caches the animator before OnEnable subscribes, and OnDisable removes both
 * subscriptions.
 */
using Slate;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.Cinematics.Manager;
using Fentaza.Dreamscapes.Environment;
using UnityEngine;

namespace Fentaza.Dreamscapes.Cinematics.Manager {
    public class IsometricCutsceneListener : CutsceneEventListener
    {
        private CharacterAnimatorEightDirection _characterAnimatorEightDirection;

        void Awake () {
            _characterAnimatorEightDirection = this.gameObject.GetComponentInChildren<CharacterAnimatorEightDirection>();
        }
        
        public override void OnEnable()
        {
            SlateCutsceneEvent.OnCutsceneBeginEvent += SetActiveIsometricObject;
            base.OnEnable();
        }

        public override void CutsceneOnOnCutsceneStarted(Cutscene obj)
        {
            base.OnCutsceneStarted();
        }

        public override void OnDisable()
        {
            SlateCutsceneEvent.OnCutsceneBeginEvent -= SetActiveIsometricObject;
            base.OnDisable();
        }

        public override void CutsceneOnOnCutsceneStopped(Cutscene obj)
        {
            base.OnCutsceneStopped();
        }

        protected override void OnCutsceneStopped()
        {
        }

        protected override void OnCutsceneStarted()
        {
        }

        /// <summary>
        /// The event's flag is passed straight to SetActive, so a CharacterAnimatorEightDirection
        /// must exist below this object.
        /// </summary>
        void SetActiveIsometricObject (bool active) {
            _characterAnimatorEightDirection.gameObject.SetActive(active);
        }
    }

}
