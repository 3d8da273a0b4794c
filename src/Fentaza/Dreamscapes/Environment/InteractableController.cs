/*
 * Forwards EasyTouch simple taps and long-tap starts to the components on the picked object, from
 * Activate until Deactivate. Both handlers use the same guard: nothing is sent while the injected
 * dialogue controller reports an open dialogue, or when the gesture picked no object.
 */
using Dreamscapes.UI;
using HedgehogTeam.EasyTouch;
using Vellaro.Extension;
using Zenject;

namespace Fentaza.Dreamscapes.Environment
{
    /// <summary>
    /// While active, sends EasyTouch taps and long-presses on map objects to every handler on the
    /// picked object. Taps are ignored while a dialogue is open.
    /// </summary>
    public class InteractableController : IActivatable, IDeactivatable
    {
        /// <summary>
        /// Zenject injects this field, and both gesture handlers read it on every gesture, so it
        /// must be set before Activate.
        /// </summary>
        [Inject]
        DialogueUIController dialogueUiController;

        public void Activate()
        {
            // Calling Activate twice adds each handler twice, so every gesture is dispatched twice
            // until Deactivate has run as often.
            EasyTouch.On_SimpleTap += OnSimpleTap;
            EasyTouch.On_LongTapStart += OnLongTapStart;
        }

        public void Deactivate()
        {
            EasyTouch.On_SimpleTap -= OnSimpleTap;
            EasyTouch.On_LongTapStart -= OnLongTapStart;
        }

        void OnSimpleTap(Gesture gesture)
        {
            if (dialogueUiController.IsDialogueOpen || gesture.pickedObject == null)
            {
                return;
            }

            // GetComponents searches only the picked GameObject itself, not its children; an empty
            // array dispatches nothing.
            var handlers = gesture.pickedObject.GetComponents<ISimpleTapHandler>();
            for (int i = 0; i < handlers.Length; i++)
            {
                handlers[i].OnSimpleTap(gesture);
            }
        }

        void OnLongTapStart(Gesture gesture)
        {
            if (dialogueUiController.IsDialogueOpen || gesture.pickedObject == null)
            {
                return;
            }

            var handlers = gesture.pickedObject.GetComponents<ILongTapStartHandler>();
            for (int i = 0; i < handlers.Length; i++)
            {
                handlers[i].OnLongTapStart(gesture);
            }
        }
    }
}
