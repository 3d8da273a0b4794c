// Stand-in for UniRx.Triggers: MonoBehaviours added on demand that turn Unity messages (Update, OnDisable) into
// observables, and the one that disposes what AddTo ties to a GameObject when it is destroyed.
using System;
using UnityEngine;

namespace UniRx.Triggers
{
    public class ObservableUpdateTrigger : MonoBehaviour
    {
        Subject<Unit> update;

        void Update() => update?.OnNext(Unit.Default);

        public IObservable<Unit> UpdateAsObservable() => update ?? (update = new Subject<Unit>());

        void OnDestroy() => update?.OnCompleted();
    }

    /// <summary>
    /// Only OnDisable becomes a stream here; UniRx's enable trigger also offers
    /// OnEnableAsObservable.
    /// </summary>
    public class ObservableEnableTrigger : MonoBehaviour
    {
        Subject<Unit> onDisable;

        void OnDisable() => onDisable?.OnNext(Unit.Default);

        public IObservable<Unit> OnDisableAsObservable() => onDisable ?? (onDisable = new Subject<Unit>());

        void OnDestroy() => onDisable?.OnCompleted();
    }

    /// <summary>
    /// Unlike UniRx's destroy trigger, this stub offers no OnDestroyAsObservable stream or
    /// ForceRaiseOnDestroy; it only disposes what was added to it.
    /// </summary>
    public class ObservableDestroyTrigger : MonoBehaviour
    {
        CompositeDisposable disposablesOnDestroy;

        public bool IsCalledOnDestroy { get; private set; }

        void OnDestroy()
        {
            if (IsCalledOnDestroy) return;
            IsCalledOnDestroy = true;
            disposablesOnDestroy?.Dispose();
        }

        public void AddDisposableOnDestroy(IDisposable disposable)
        {
            if (IsCalledOnDestroy)
            {
                disposable.Dispose();
                return;
            }
            (disposablesOnDestroy ?? (disposablesOnDestroy = new CompositeDisposable())).Add(disposable);
        }
    }

    public static class ObservableTriggerExtensions
    {
        public static IObservable<Unit> UpdateAsObservable(this Component component)
        {
            if (component == null || component.gameObject == null) return Observable.Empty<Unit>();
            return GetOrAdd<ObservableUpdateTrigger>(component.gameObject).UpdateAsObservable();
        }

        public static IObservable<Unit> OnDisableAsObservable(this Component component)
        {
            if (component == null || component.gameObject == null) return Observable.Empty<Unit>();
            return GetOrAdd<ObservableEnableTrigger>(component.gameObject).OnDisableAsObservable();
        }

        internal static T GetOrAdd<T>(GameObject gameObject) where T : Component
        {
            var trigger = gameObject.GetComponent<T>();
            return trigger != null ? trigger : gameObject.AddComponent<T>();
        }
    }
}
