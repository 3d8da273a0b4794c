/*
 * Base for steps run in sequence after a match-three level starts. Each instance registers with
 * the post-start manager on Initialize and leaves on Dispose. ExecuteSystem calls OnSystemStart,
 * repeats OnSystemRunning while isSystemRunning holds, and then calls OnSystemFinished.
 */
using System;
using System.Collections;

namespace Fentaza.Dreamscapes
{
    public abstract class MatchThreePostStartBaseSystem : Zenject.IInitializable, IDisposable
    {
        [Zenject.Inject] private MatchThreePostStartManager postStartManager;
        
        public bool isSystemRunning;
        
        public abstract void OnSystemStart();
        public abstract IEnumerator OnSystemRunning();
        public abstract void OnSystemFinished();
        
        public virtual void Initialize()
        {
            postStartManager.RegisterPostStartSystem(this);
        }
        
        public virtual void Dispose()
        {
            postStartManager.RemovePostStartSystem(this);
        }
        
        public void StopAction()
        {
            isSystemRunning = false;
        }

        public IEnumerator ExecuteSystem()
        {
            isSystemRunning = true;
            
            OnSystemStart();

            // A subclass must call StopAction during OnSystemRunning, or the loop runs it again.
            while (isSystemRunning)
            {
                yield return OnSystemRunning();
            }
            
            OnSystemFinished();

            isSystemRunning = false;
        }
    }
}
