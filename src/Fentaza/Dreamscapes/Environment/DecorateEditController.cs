/*
 * While active, listens for UI change-state signals and switches the environment into
 * decorate-edit mode when the requested state is DecorateEdit. Activate and Deactivate add and
 * remove the same handler, so they should be called in pairs.
 */
namespace Fentaza.Dreamscapes.Environment
{
    using Fentaza.Dreamscapes.UI;
    using Zenject;

    public class DecorateEditController : IActivatable, IDeactivatable
    {
        [Inject]
        private EnvironmentStateHandler stateHandler;

        [Inject]
        private ChangeStateSignal uiChangeStateSignal;

        public void Activate()
        {
            uiChangeStateSignal.Listen(OnChangeStateSignal);
        }

        public void Deactivate()
        {
            uiChangeStateSignal.Unlisten(OnChangeStateSignal);
        }

        private void OnChangeStateSignal(EnumButtonBehavior enumButtonBehaviour, EnumState enumState)
        {
            // The button behaviour is ignored; only the requested state decides.
            if (enumState != EnumState.DecorateEdit) return;

            stateHandler.ChangeState(EnvironmentStates.DecorateEditMode);
        }
    }
}
