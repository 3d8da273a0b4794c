// Stand-in for UniRx's disposables: Disposable (Empty, Create) and CompositeDisposable.
using System;
using System.Collections.Generic;

namespace UniRx
{
    public static class Disposable
    {
        public static readonly IDisposable Empty = new EmptyDisposable();

        /// <summary>Runs the action on the first Dispose only.</summary>
        public static IDisposable Create(Action disposeAction) => new ActionDisposable(disposeAction);

        sealed class EmptyDisposable : IDisposable
        {
            public void Dispose() { }
        }

        sealed class ActionDisposable : IDisposable
        {
            Action action;
            public ActionDisposable(Action action) { this.action = action; }
            public void Dispose()
            {
                var a = action;
                action = null;
                a?.Invoke();
            }
        }
    }

    /// <summary>A group of disposables disposed together; after Dispose, anything added is disposed at once.</summary>
    public sealed class CompositeDisposable : ICollection<IDisposable>, IDisposable
    {
        readonly List<IDisposable> disposables = new List<IDisposable>();

        public bool IsDisposed { get; private set; }
        public int Count => disposables.Count;
        public bool IsReadOnly => false;

        public void Add(IDisposable item)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));
            if (IsDisposed) item.Dispose();
            else disposables.Add(item);
        }

        /// <summary>Removes and disposes the item; false when it was not in the group.</summary>
        public bool Remove(IDisposable item)
        {
            if (item == null || IsDisposed || !disposables.Remove(item)) return false;
            item.Dispose();
            return true;
        }

        /// <summary>Disposes every item but keeps the group usable.</summary>
        public void Clear()
        {
            var items = disposables.ToArray();
            disposables.Clear();
            foreach (var d in items) d.Dispose();
        }

        public void Dispose()
        {
            if (IsDisposed) return;
            IsDisposed = true;
            Clear();
        }

        public bool Contains(IDisposable item) => disposables.Contains(item);
        public void CopyTo(IDisposable[] array, int arrayIndex) => disposables.CopyTo(array, arrayIndex);
        public IEnumerator<IDisposable> GetEnumerator() => disposables.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
