/*
 * Builds a fresh environment state object for an enum value through the Zenject container, which
 * fills the constructor and the [Inject] fields. A value with no case throws.
 */
using System;
using ModestTree;
using Zenject;

namespace Fentaza.Dreamscapes.Environment
{
    public class EnvironmentStateFactory
    {
        private readonly DiContainer container;

        public EnvironmentStateFactory(DiContainer container)
        {
            this.container = container;
        }

        /// <summary>
        /// constructorArgs are passed to Zenject as extra arguments and matched to constructor
        /// parameters by type. For example, Decorate given a quest id and true fills questId and
        /// isTriggeredByQuest.
        /// </summary>
        public EnvironmentState Create(EnvironmentStates state, params object[] constructorArgs)
        {
            switch (state)
            {
                case EnvironmentStates.Default:
                    return container.Instantiate<EnvironmentStateDefault>(constructorArgs);
                case EnvironmentStates.FirstInit:
                    return container.Instantiate<EnvironmentStateFirstInit>(constructorArgs);
                case EnvironmentStates.Decorate:
                    return container.Instantiate<EnvironmentStateDecorate>(constructorArgs);
                case EnvironmentStates.Fix:
                    return container.Instantiate<EnvironmentStateFix>(constructorArgs);
                case EnvironmentStates.EndDay:
                    return container.Instantiate<EnvironmentStateEndDay>(constructorArgs);
                case EnvironmentStates.Dialogue:
                    return container.Instantiate<EnvironmentStateDialogue>(constructorArgs);
                case EnvironmentStates.DecorateEditMode:
                    return container.Instantiate<EnvironmentStateDecorateEdit>(constructorArgs);
                default:
                    throw Assert.CreateException("Error creating EnvironmentState: " + state);
            }
        }
    }
}
