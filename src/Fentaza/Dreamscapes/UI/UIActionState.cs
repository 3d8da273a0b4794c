/*
 * Pairs a button behaviour with a target UI state, the same two values TriggerChangeActiveState
 * receives first.
 */
namespace Fentaza.Dreamscapes.UI
{
    public struct UIActionState
    {
        public EnumButtonBehavior buttonBehavior;
        public EnumState enumState;

        public UIActionState(EnumButtonBehavior buttonBehavior, EnumState enumState)
        {
            this.buttonBehavior = buttonBehavior;
            this.enumState = enumState;
        }
    }
}
