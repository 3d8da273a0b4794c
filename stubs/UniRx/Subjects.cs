// Stand-in for UniRx's subjects: Subject<T> (hot broadcast) and AsyncSubject<T> (last value, on completion).
using System;
using System.Collections.Generic;

namespace UniRx
{
    /// <summary>
    /// Subject broadcasts to the subscribers present at each call and replays a terminal error or
    /// completion to late subscribers, and AsyncSubject holds its last value until completion. No
    /// lock is taken around the observer array here, unlike UniRx's Subject, which locks when
    /// adding, removing or stopping observers.
    /// </summary>
    public class Subject<T> : IObserver<T>, IObservable<T>, IDisposable
    {
        IObserver<T>[] observers = Array.Empty<IObserver<T>>();
        Exception error;
        bool isStopped;
        bool isDisposed;

        public void OnNext(T value)
        {
            CheckDisposed();
            if (isStopped) return;
            foreach (var o in observers) o.OnNext(value);
        }

        public void OnError(Exception error)
        {
            if (error == null) throw new ArgumentNullException(nameof(error));
            CheckDisposed();
            if (isStopped) return;
            isStopped = true;
            this.error = error;
            var os = observers;
            observers = Array.Empty<IObserver<T>>();
            foreach (var o in os) o.OnError(error);
        }

        public void OnCompleted()
        {
            CheckDisposed();
            if (isStopped) return;
            isStopped = true;
            var os = observers;
            observers = Array.Empty<IObserver<T>>();
            foreach (var o in os) o.OnCompleted();
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            if (observer == null) throw new ArgumentNullException(nameof(observer));
            CheckDisposed();
            if (isStopped)
            {
                if (error != null) observer.OnError(error);
                else observer.OnCompleted();
                return Disposable.Empty;
            }
            observers = Append(observers, observer);
            return Disposable.Create(() => observers = Array.FindAll(observers, o => o != observer));
        }

        public void Dispose()
        {
            isDisposed = true;
            observers = Array.Empty<IObserver<T>>();
        }

        void CheckDisposed()
        {
            if (isDisposed) throw new ObjectDisposedException(nameof(Subject<T>));
        }

        internal static IObserver<T>[] Append(IObserver<T>[] array, IObserver<T> item)
        {
            var copy = new IObserver<T>[array.Length + 1];
            Array.Copy(array, copy, array.Length);
            copy[array.Length] = item;
            return copy;
        }
    }

    /// <summary>Keeps the last value and publishes it, then completion, when the source completes;
    /// late subscribers get the same result.</summary>
    public sealed class AsyncSubject<T> : IObserver<T>, IObservable<T>, IDisposable
    {
        readonly Subject<T> pending = new Subject<T>();
        T lastValue;
        Exception error;

        public bool HasValue { get; private set; }
        public bool IsCompleted { get; private set; }

        /// <summary>
        /// OnNext checks for disposal nowhere in this stub, unlike UniRx, whose AsyncSubject throws
        /// ObjectDisposedException here once disposed.
        /// </summary>
        public void OnNext(T value)
        {
            if (IsCompleted) return;
            HasValue = true;
            lastValue = value;
        }

        public void OnError(Exception error)
        {
            if (IsCompleted) return;
            IsCompleted = true;
            this.error = error ?? throw new ArgumentNullException(nameof(error));
            pending.OnError(error);
        }

        public void OnCompleted()
        {
            if (IsCompleted) return;
            IsCompleted = true;
            if (HasValue) pending.OnNext(lastValue);
            pending.OnCompleted();
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            if (observer == null) throw new ArgumentNullException(nameof(observer));
            if (!IsCompleted) return pending.Subscribe(observer);
            if (error != null) observer.OnError(error);
            else
            {
                if (HasValue) observer.OnNext(lastValue);
                observer.OnCompleted();
            }
            return Disposable.Empty;
        }

        public void Dispose() => pending.Dispose();
    }
}
