// Stand-in for UniRx.Observable (factories and operators): the operator logic is handed on to System.Reactive,
// kept out of the public signatures; everything time-based runs on the player loop (MainThreadScheduler).
using System;
using System.Collections.Generic;
using System.Linq;
using Rx = System.Reactive.Linq.Observable;
using RxScheduler = System.Reactive.Concurrency.Scheduler;

namespace UniRx
{
    public static partial class Observable
    {
        // ---- factories ----

        /// <summary>Runs subscribe for each subscriber; a null result counts as nothing to dispose.</summary>
        public static IObservable<T> Create<T>(Func<IObserver<T>, IDisposable> subscribe)
        {
            if (subscribe == null) throw new ArgumentNullException(nameof(subscribe));
            return Rx.Create<T>(o => subscribe(o) ?? Disposable.Empty);
        }

        public static IObservable<T> Return<T>(T value) => Rx.Return(value, RxScheduler.Immediate);
        public static IObservable<Unit> ReturnUnit() => Return(Unit.Default);
        public static IObservable<T> Empty<T>() => Rx.Empty<T>(RxScheduler.Immediate);
        public static IObservable<T> Throw<T>(Exception error) => Rx.Throw<T>(error, RxScheduler.Immediate);
        public static IObservable<T> Defer<T>(Func<IObservable<T>> observableFactory) => Rx.Defer(observableFactory);

        /// <summary>One value (0) after dueTime of the player loop's scaled virtual time.</summary>
        public static IObservable<long> Timer(TimeSpan dueTime) => Rx.Timer(dueTime, MainThreadScheduler.Instance);


        /// <summary>Emits all values, in order, once every source has completed (UniRx: empty input gives an empty array).</summary>
        public static IObservable<T[]> WhenAll<T>(params IObservable<T>[] sources)
        {
            if (sources.Length == 0) return Return(new T[0]);
            return Rx.Defer(() =>
            {
                var values = new T[sources.Length];
                return Merge(sources.Select((s, i) => Rx.Do(s, v => values[i] = v)).ToArray()).IgnoreElementsThen(() => values);
            });
        }

        public static IObservable<T> Merge<T>(params IObservable<T>[] sources) => Rx.Merge(Rx.ToObservable(sources, RxScheduler.Immediate));

        /// <summary>Subscribes to at most maxConcurrent sources at a time, the rest queued in order.</summary>
        public static IObservable<T> Merge<T>(IEnumerable<IObservable<T>> sources, int maxConcurrent) =>
            Rx.Defer(() => Rx.Merge(Rx.ToObservable(sources.ToArray(), RxScheduler.Immediate), maxConcurrent));

        public static IObservable<T> Concat<T>(this IObservable<T> first, params IObservable<T>[] seconds) =>
            Rx.Concat(new[] { first }.Concat(seconds));

        /// <summary>Each item of the sequence in turn, synchronously.</summary>
        public static IObservable<T> ToObservable<T>(this IEnumerable<T> source) => Rx.ToObservable(source, RxScheduler.Immediate);

        // ---- operators ----

        public static IObservable<TR> Select<T, TR>(this IObservable<T> source, Func<T, TR> selector) => Rx.Select(source, selector);
        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate) => Rx.Where(source, predicate);

        public static IObservable<TR> SelectMany<T, TR>(this IObservable<T> source, Func<T, IObservable<TR>> selector) =>
            Rx.SelectMany(source, selector);

        public static IObservable<TR> SelectMany<T, TC, TR>(this IObservable<T> source, Func<T, IObservable<TC>> collectionSelector,
            Func<T, TC, TR> resultSelector) => Rx.SelectMany(source, collectionSelector, resultSelector);


        public static IObservable<T> Take<T>(this IObservable<T> source, int count) => Rx.Take(source, count);
        public static IObservable<T> TakeWhile<T>(this IObservable<T> source, Func<T, bool> predicate) => Rx.TakeWhile(source, predicate);
        public static IObservable<T> TakeUntil<T, TOther>(this IObservable<T> source, IObservable<TOther> other) => Rx.TakeUntil(source, other);

        public static IObservable<T> Do<T>(this IObservable<T> source, Action<T> onNext) => Rx.Do(source, onNext);
        public static IObservable<T> DoOnError<T>(this IObservable<T> source, Action<Exception> onError) => Rx.Do(source, _ => { }, onError);


        /// <summary>Runs the action after the source ends (error or completion) or the subscription is disposed.</summary>
        public static IObservable<T> Finally<T>(this IObservable<T> source, Action finallyAction) => Rx.Finally(source, finallyAction);

        /// <summary>On an error of type TException, continues with the handler's stream; other errors pass on.</summary>
        public static IObservable<T> Catch<T, TException>(this IObservable<T> source, Func<TException, IObservable<T>> errorHandler)
            where TException : Exception => Rx.Catch(source, errorHandler);

        /// <summary>On an error of type TException, calls the handler and completes.</summary>
        public static IObservable<T> CatchIgnore<T, TException>(this IObservable<T> source, Action<TException> errorAction)
            where TException : Exception => Rx.Catch(source, (TException ex) => { errorAction(ex); return Empty<T>(); });

        /// <summary>Resubscribes after an error; retryCount counts all subscriptions, so the last error passes on.</summary>
        public static IObservable<T> Retry<T>(this IObservable<T> source, int retryCount) => Rx.Retry(source, retryCount);

        /// <summary>On each error of type TException calls onError, then resubscribes after delay (virtual time),
        /// until retryCount errors have happened; the last one passes on.</summary>
        public static IObservable<T> OnErrorRetry<T, TException>(this IObservable<T> source, Action<TException> onError, int retryCount,
            TimeSpan delay) where TException : Exception
        {
            return Rx.Defer(() =>
            {
                var count = 0;
                IObservable<T> self = null;
                self = Rx.Catch(source, (TException ex) =>
                {
                    onError(ex);
                    if (++count >= retryCount) return Throw<T>(ex);
                    return delay <= TimeSpan.Zero ? Rx.Defer(() => self) : Rx.SelectMany(Timer(delay), _ => self);
                });
                return self;
            });
        }

        /// <summary>Errors with TimeoutException when no value comes within dueTime of the previous one (virtual time).</summary>
        public static IObservable<T> Timeout<T>(this IObservable<T> source, TimeSpan dueTime) =>
            Rx.Timeout(source, dueTime, MainThreadScheduler.Instance);

        /// <summary>Shifts values and completion by dueTime of virtual time; errors pass at once.</summary>
        public static IObservable<T> Delay<T>(this IObservable<T> source, TimeSpan dueTime) => Create<T>(observer =>
        {
            var group = new CompositeDisposable();
            group.Add(source.Subscribe(
                x => group.Add(MainThreadScheduler.Instance.Schedule(dueTime, () => observer.OnNext(x))),
                ex => { group.Dispose(); observer.OnError(ex); },
                () => group.Add(MainThreadScheduler.Instance.Schedule(dueTime, observer.OnCompleted))));
            return group;
        });

        public static IObservable<T> StartWith<T>(this IObservable<T> source, T value) => Rx.StartWith(source, RxScheduler.Immediate, value);
        public static IObservable<T> AsObservable<T>(this IObservable<T> source) => Rx.AsObservable(source);

        /// <summary>Pairs each value with the player loop's virtual clock (Scheduler.Now).</summary>
        public static IObservable<Timestamped<T>> Timestamp<T>(this IObservable<T> source) =>
            Rx.Select(source, x => new Timestamped<T>(x, MainThreadScheduler.Instance.Now));

        // Completes the source silently, then emits the factory's value once.
        static IObservable<TR> IgnoreElementsThen<T, TR>(this IObservable<T> source, Func<TR> result) =>
            Rx.Concat(Rx.Select(Rx.IgnoreElements(source), _ => default(TR)), Rx.Defer(() => Return(result())));
    }
}
