/*
 * Base for steps run one at a time after a level is won. On Initialize, each instance joins the
 * manager's list, which receives OnWin on a win, and its queue, from which steps are executed.
 * ExecuteSystem yields the start, repeats the running step until StopAction sets isFinished, and
 * then yields the finish.
 */
using System;
using System.Collections;

namespace Fentaza.Dreamscapes
{
    public abstract class MatchThreePostWinBaseSystem : Zenject.IInitializable, IDisposable
    {
        [Zenject.Inject] protected MatchThreePostWinManager postWinManager;
        
        public bool isFinished;
        
        protected abstract IEnumerator OnSystemStart();
        protected abstract IEnumerator OnSystemRunning();
        protected abstract IEnumerator OnSystemFinished();

        public abstract void OnWin();
        
        public virtual void Initialize()
        {
            postWinManager.RegisterPostWinSystemToList(this);
            postWinManager.RegisterPostWinSystemToQueue(this);
        }

        public virtual void Dispose()
        {
        }
        
        public void StopAction()
        {
            isFinished = true;
        }
        
        public IEnumerator ExecuteSystem()
        {
            // Reset here so the manager treats this step as busy until it ends.
            isFinished = false;
            
            yield return OnSystemStart();

            while (!isFinished)
            {
                yield return OnSystemRunning();
            }
            
            yield return OnSystemFinished();

            isFinished = true;
        }
    }
}
