// Stand-in for UniRx.ObservableExtensions: the Subscribe overloads. An error with no onError handler is thrown,
// as in UniRx.
using System;
using System.Runtime.ExceptionServices;

namespace UniRx
{
    /// <summary>
    /// Handlers are wrapped in an observer that stops after the first error or completion. The stop
    /// flag here is a plain bool, unlike UniRx, which sets it with an interlocked increment so that
    /// only one of two racing terminal calls runs its handler.
    /// </summary>
    public static class ObservableExtensions
    {
        static readonly Action<Exception> Throw = ex => ExceptionDispatchInfo.Capture(ex).Throw();
        static readonly Action Nop = () => { };

        public static IDisposable Subscribe<T>(this IObservable<T> source) =>
            source.Subscribe(new SubscribeObserver<T>(null, Throw, Nop));

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) =>
            source.Subscribe(new SubscribeObserver<T>(onNext, Throw, Nop));

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError) =>
            source.Subscribe(new SubscribeObserver<T>(onNext, onError, Nop));

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action onCompleted) =>
            source.Subscribe(new SubscribeObserver<T>(onNext, Throw, onCompleted));

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError, Action onCompleted) =>
            source.Subscribe(new SubscribeObserver<T>(onNext, onError, onCompleted));

        /// <summary>Delivers until the first error or completion, then nothing more.</summary>
        sealed class SubscribeObserver<T> : IObserver<T>
        {
            readonly Action<T> onNext;
            readonly Action<Exception> onError;
            readonly Action onCompleted;
            bool isStopped;

            public SubscribeObserver(Action<T> onNext, Action<Exception> onError, Action onCompleted)
            {
                this.onNext = onNext;
                this.onError = onError ?? throw new ArgumentNullException(nameof(onError));
                this.onCompleted = onCompleted ?? throw new ArgumentNullException(nameof(onCompleted));
            }

            public void OnNext(T value)
            {
                if (!isStopped) onNext?.Invoke(value);
            }

            public void OnError(Exception error)
            {
                if (isStopped) return;
                isStopped = true;
                onError(error);
            }

            public void OnCompleted()
            {
                if (isStopped) return;
                isStopped = true;
                onCompleted();
            }
        }
    }
}
