// Stand-in for UniRx's Unity-bound Observable members: frame streams, coroutines as observables, value polling
// and component lifetimes, all on the player loop (MainThreadDispatcher).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using UniRx.Triggers;
using UnityEngine;

namespace UniRx
{
    public static partial class Observable
    {
        /// <summary>0, 1, 2, ... once per frame, from the next frame on.</summary>
        public static IObservable<long> EveryUpdate() => FromMicroCoroutine<long>(EveryUpdateCore);

        /// <summary>Unit in the next frame, then completion.</summary>
        public static IObservable<Unit> NextFrame() => FromMicroCoroutine<Unit>((o, ct) => DelayFrameCore(1, o, ct));

        /// <summary>Runs the coroutine on the dispatcher; Unit and completion when it ends, OnError if it throws.</summary>
        public static IObservable<Unit> FromCoroutine(Func<IEnumerator> coroutine, bool publishEveryYield = false) =>
            FromCoroutine<Unit>((observer, ct) => WrapEnumerator(coroutine(), observer, publishEveryYield));

        /// <summary>Runs the coroutine on the dispatcher; it publishes through the observer itself.</summary>
        public static IObservable<T> FromCoroutine<T>(Func<IObserver<T>, IEnumerator> coroutine) =>
            FromCoroutine<T>((observer, ct) => coroutine(observer));

        /// <summary>Runs the coroutine on the dispatcher as a Unity coroutine (yielded waits, nested coroutines,
        /// AsyncOperation and WWW work); disposing the subscription stops it and cancels the token.</summary>
        public static IObservable<T> FromCoroutine<T>(Func<IObserver<T>, CancellationToken, IEnumerator> coroutine) => Create<T>(observer =>
        {
            var cancel = new CancellationTokenSource();
            MainThreadDispatcher.SendStartCoroutine(Cancellable(coroutine(observer, cancel.Token), observer, cancel.Token));
            return Disposable.Create(cancel.Cancel);
        });

        /// <summary>The coroutine as an observable (FromCoroutine).</summary>
        public static IObservable<Unit> ToObservable(this IEnumerator coroutine, bool publishEveryYield = false) =>
            FromCoroutine(() => coroutine, publishEveryYield);

        /// <summary>The selected value now, then each time it differs when polled once a frame; completes when the
        /// source is destroyed (a UnityEngine.Object) or collected.</summary>
        public static IObservable<TProperty> ObserveEveryValueChanged<TSource, TProperty>(this TSource source,
            Func<TSource, TProperty> propertySelector) where TSource : class
        {
            var unityObject = source as UnityEngine.Object;
            var weak = unityObject is null ? new WeakReference(source) : null;
            return FromMicroCoroutine<TProperty>((observer, ct) => PollValue(unityObject, weak, propertySelector, observer, ct));
        }

        public static IObservable<T> TakeUntilDisable<T>(this IObservable<T> source, Component target) =>
            source.TakeUntil(target.OnDisableAsObservable());

        static IObservable<T> FromMicroCoroutine<T>(Func<IObserver<T>, CancellationToken, IEnumerator> coroutine) => Create<T>(observer =>
        {
            var cancel = new CancellationTokenSource();
            MainThreadDispatcher.StartUpdateMicroCoroutine(coroutine(observer, cancel.Token));
            return Disposable.Create(cancel.Cancel);
        });

        static IEnumerator EveryUpdateCore(IObserver<long> observer, CancellationToken ct)
        {
            var count = 0L;
            while (true)
            {
                yield return null;
                if (ct.IsCancellationRequested) yield break;
                observer.OnNext(count++);
            }
        }

        static IEnumerator DelayFrameCore(int frameCount, IObserver<Unit> observer, CancellationToken ct)
        {
            for (var i = 0; i < frameCount; i++)
            {
                yield return null;
                if (ct.IsCancellationRequested) yield break;
            }
            observer.OnNext(Unit.Default);
            observer.OnCompleted();
        }

        static IEnumerator PollValue<TSource, TProperty>(UnityEngine.Object unityObject, WeakReference weak,
            Func<TSource, TProperty> selector, IObserver<TProperty> observer, CancellationToken ct)
        {
            var comparer = EqualityComparer<TProperty>.Default;
            var first = true;
            var previous = default(TProperty);
            while (!ct.IsCancellationRequested)
            {
                var target = weak != null ? weak.Target : unityObject ? unityObject : null;
                if (target == null)
                {
                    observer.OnCompleted();
                    yield break;
                }
                TProperty current;
                try { current = selector((TSource)target); }
                catch (Exception ex)
                {
                    observer.OnError(ex);
                    yield break;
                }
                if (first || !comparer.Equals(current, previous))
                {
                    first = false;
                    previous = current;
                    observer.OnNext(current);
                }
                yield return null;
            }
        }

        // Steps the user's coroutine, handing each yielded value to the engine, until it ends or is cancelled.
        static IEnumerator Cancellable<T>(IEnumerator routine, IObserver<T> observer, CancellationToken ct)
        {
            while (!ct.IsCancellationRequested)
            {
                bool hasNext;
                try { hasNext = routine.MoveNext(); }
                catch (Exception ex)
                {
                    observer.OnError(ex);
                    yield break;
                }
                if (!hasNext) yield break;
                yield return routine.Current;
            }
        }

        static IEnumerator WrapEnumerator(IEnumerator routine, IObserver<Unit> observer, bool publishEveryYield)
        {
            while (routine.MoveNext())
            {
                if (publishEveryYield) observer.OnNext(Unit.Default);
                yield return routine.Current;
            }
            observer.OnNext(Unit.Default);
            observer.OnCompleted();
        }
    }
}
