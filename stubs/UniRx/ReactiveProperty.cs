// Stand-in for UniRx.ReactiveProperty<T> and its typed variants: a value that publishes itself on subscribe
// and each new distinct value once.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
    /// <summary>
    /// A value holder that publishes its current value to each new subscriber, then each new value
    /// its comparer finds different. This stub has no way to republish an unchanged value, which
    /// UniRx's ReactiveProperty offers through SetValueAndForceNotify.
    /// </summary>
    public interface IReadOnlyReactiveProperty<T> : IObservable<T>
    {
        T Value { get; }
        bool HasValue { get; }
    }

    public interface IReactiveProperty<T> : IReadOnlyReactiveProperty<T>
    {
        new T Value { get; set; }
    }

    [Serializable]
    public class ReactiveProperty<T> : IReactiveProperty<T>, IDisposable
    {
        [SerializeField] T value;
        [NonSerialized] IObserver<T>[] observers = Array.Empty<IObserver<T>>();
        [NonSerialized] bool isDisposed;

        public ReactiveProperty() : this(default(T)) { }

        public ReactiveProperty(T initialValue)
        {
            SetValue(initialValue);
        }

        protected virtual IEqualityComparer<T> EqualityComparer => EqualityComparer<T>.Default;

        public T Value
        {
            get => value;
            set
            {
                if (EqualityComparer.Equals(this.value, value)) return;
                SetValue(value);
                Publish();
            }
        }

        public bool HasValue => true;

        protected virtual void SetValue(T value)
        {
            this.value = value;
        }

        void Publish()
        {
            if (isDisposed) return;
            var v = value;
            foreach (var o in observers ?? Array.Empty<IObserver<T>>()) o.OnNext(v);
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            if (observer == null) throw new ArgumentNullException(nameof(observer));
            if (isDisposed)
            {
                observer.OnCompleted();
                return Disposable.Empty;
            }
            observers = Subject<T>.Append(observers ?? Array.Empty<IObserver<T>>(), observer);
            observer.OnNext(value);
            return Disposable.Create(() => observers = Array.FindAll(observers, o => o != observer));
        }

        /// <summary>Completes every subscriber; the property publishes nothing more.</summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (isDisposed) return;
            isDisposed = true;
            var os = observers ?? Array.Empty<IObserver<T>>();
            observers = Array.Empty<IObserver<T>>();
            foreach (var o in os) o.OnCompleted();
        }

        public override string ToString() => value == null ? "(null)" : value.ToString();
    }

    [Serializable]
    public class IntReactiveProperty : ReactiveProperty<int>
    {
        public IntReactiveProperty() { }
        public IntReactiveProperty(int initialValue) : base(initialValue) { }
    }

    [Serializable]
    public class FloatReactiveProperty : ReactiveProperty<float>
    {
        public FloatReactiveProperty() { }
        public FloatReactiveProperty(float initialValue) : base(initialValue) { }
    }

    [Serializable]
    public class BoolReactiveProperty : ReactiveProperty<bool>
    {
        public BoolReactiveProperty() { }
        public BoolReactiveProperty(bool initialValue) : base(initialValue) { }
    }

    [Serializable]
    public class StringReactiveProperty : ReactiveProperty<string>
    {
        public StringReactiveProperty() { }
        public StringReactiveProperty(string initialValue) : base(initialValue) { }
    }
}
