/*
 * Base for the environment modes that EnvironmentStateHandler creates one at a time: it calls
 * Activate on entry, Deactivate on leaving and Dispose on the current one at shutdown, and
 * subclasses call stateHandler to switch modes.
 */
using System;
using UnityEngine;
using Zenject;

namespace Fentaza.Dreamscapes.Environment
{
    public abstract class EnvironmentState : IActivatable, IDeactivatable
    {
        protected EnvironmentStateHandler stateHandler;

        protected EnvironmentState(EnvironmentStateHandler stateHandler) 
        {
            this.stateHandler = stateHandler;
        }

        public virtual void Initialize()
        {
        }

        public virtual void Dispose()
        {
        }

        public virtual void Activate()
        {
        }

        public virtual void Deactivate()
        {
        }
    }
}
