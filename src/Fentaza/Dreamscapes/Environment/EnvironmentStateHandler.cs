/*
 * Holds the single current environment state. ChangeState deactivates the current one, records the
 * new enum, builds a new instance through the factory and activates it; old instances are not
 * disposed. Initialize and Tick do nothing.
 */
using System;
using Zenject;

namespace Fentaza.Dreamscapes.Environment
{
    public class EnvironmentStateHandler : IInitializable, ITickable, IDisposable
    {
        private readonly EnvironmentStateFactory stateFactory;
        private EnvironmentState currentState;

        public EnvironmentStates CurrentStateEnum { get; private set; }

        public EnvironmentStateHandler(EnvironmentStateFactory stateFactory)
        {
            this.stateFactory = stateFactory;
        }

        public void Initialize()
        {
        }

        public void Tick()
        {
        }

        public void Dispose()
        {
            // Throws NullReferenceException if ChangeState was never called, because currentState
            // is still null.
            currentState.Dispose();
        }

        public void ChangeState(EnvironmentStates stateEnum, params object[] constructorArgs)
        {
            if (currentState != null)
            {
                currentState.Deactivate();
            }

            UnityEngine.Debug.Log("Change Environment State: " + stateEnum);

            // Set before Create, so if Create throws, the enum names the new state while
            // currentState is still the old, deactivated one.
            CurrentStateEnum = stateEnum;
            currentState = stateFactory.Create(stateEnum, constructorArgs);
            currentState.Activate();
        }
    }
}
