// Stand-in for UniRx.ReactiveCollection<T>: a Collection<T> that publishes its count changes.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace UniRx
{
    [Serializable]
    public class ReactiveCollection<T> : Collection<T>, IDisposable
    {
        [NonSerialized] Subject<int> countChanged;

        public ReactiveCollection() { }
        public ReactiveCollection(List<T> list) : base(list != null ? new List<T>(list) : null) { }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            countChanged?.OnNext(Count);
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            countChanged?.OnNext(Count);
        }

        protected override void ClearItems()
        {
            var before = Count;
            base.ClearItems();
            if (before > 0) countChanged?.OnNext(Count);
        }

        /// <summary>The new count after each add, remove or clear that changes it; with notifyCurrentCount,
        /// the current count first.</summary>
        public IObservable<int> ObserveCountChanged(bool notifyCurrentCount = false)
        {
            var changes = countChanged ?? (countChanged = new Subject<int>());
            if (!notifyCurrentCount) return changes;
            return Observable.Defer(() => changes.StartWith(Count));
        }

        public void Dispose()
        {
            countChanged?.OnCompleted();
        }
    }
}
