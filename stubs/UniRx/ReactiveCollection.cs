// Stand-in for UniRx.ReactiveCollection<T>, IReadOnlyReactiveCollection<T> and the Collection*Event
// types (UniRx library): a list that reports adds, removes, moves, replaces, resets and count changes.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public struct CollectionAddEvent<T>
    {
        public CollectionAddEvent(int index, T value) : this() { Index = index; Value = value; }
        public int Index { get; private set; }
        public T Value { get; private set; }
        public override string ToString() { return string.Format("Index:{0} Value:{1}", Index, Value); }
    }

    public struct CollectionRemoveEvent<T>
    {
        public CollectionRemoveEvent(int index, T value) : this() { Index = index; Value = value; }
        public int Index { get; private set; }
        public T Value { get; private set; }
        public override string ToString() { return string.Format("Index:{0} Value:{1}", Index, Value); }
    }

    /// <summary>
    /// With no constructor here, every CollectionMoveEvent is the default one (both indexes 0,
    /// default Value), unlike UniRx, which has one taking the old index, the new index and the
    /// value.
    /// </summary>
    public struct CollectionMoveEvent<T>
    {
        public int OldIndex { get; private set; }
        public int NewIndex { get; private set; }
        public T Value { get; private set; }
        public override string ToString() { return string.Format("OldIndex:{0} NewIndex:{1} Value:{2}", OldIndex, NewIndex, Value); }
    }

    public struct CollectionReplaceEvent<T>
    {
        public CollectionReplaceEvent(int index, T oldValue, T newValue) : this() { Index = index; OldValue = oldValue; NewValue = newValue; }
        public int Index { get; private set; }
        public T OldValue { get; private set; }
        public T NewValue { get; private set; }
        public override string ToString() { return string.Format("Index:{0} OldValue:{1} NewValue:{2}", Index, OldValue, NewValue); }
    }

    public interface IReadOnlyReactiveCollection<T> : IEnumerable<T>
    {
        int Count { get; }
        T this[int index] { get; }
        IObservable<CollectionAddEvent<T>> ObserveAdd();
        IObservable<int> ObserveCountChanged(bool notifyCurrentCount = false);
        IObservable<CollectionMoveEvent<T>> ObserveMove();
        IObservable<CollectionRemoveEvent<T>> ObserveRemove();
        IObservable<CollectionReplaceEvent<T>> ObserveReplace();
        IObservable<Unit> ObserveReset();
    }

    [Serializable]
    public class ReactiveCollection<T> : Collection<T>, IReadOnlyReactiveCollection<T>, IDisposable
    {
        [NonSerialized] private bool _isDisposed;
        [NonSerialized] private Subject<CollectionAddEvent<T>> _add;
        [NonSerialized] private Subject<CollectionRemoveEvent<T>> _remove;
        [NonSerialized] private Subject<CollectionMoveEvent<T>> _move;
        [NonSerialized] private Subject<CollectionReplaceEvent<T>> _replace;
        [NonSerialized] private Subject<Unit> _reset;
        [NonSerialized] private Subject<int> _countChanged;

        /// <summary>
        /// Only an empty collection can be made here; UniRx also has constructors that start from
        /// existing items.
        /// </summary>
        public ReactiveCollection()
        {
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            if (_add != null) _add.OnNext(new CollectionAddEvent<T>(index, item));
            if (_countChanged != null) _countChanged.OnNext(Count);
        }

        protected override void RemoveItem(int index)
        {
            T item = this[index];
            base.RemoveItem(index);
            if (_remove != null) _remove.OnNext(new CollectionRemoveEvent<T>(index, item));
            if (_countChanged != null) _countChanged.OnNext(Count);
        }

        protected override void SetItem(int index, T item)
        {
            T oldItem = this[index];
            base.SetItem(index, item);
            if (_replace != null) _replace.OnNext(new CollectionReplaceEvent<T>(index, oldItem, item));
        }

        protected override void ClearItems()
        {
            int countBefore = Count;
            base.ClearItems();
            if (_reset != null) _reset.OnNext(Unit.Default);
            if (countBefore > 0 && _countChanged != null) _countChanged.OnNext(Count);
        }

        private IObservable<TEvent> Observe<TEvent>(ref Subject<TEvent> subject)
        {
            if (_isDisposed) return Rx.Empty<TEvent>();
            if (subject == null) subject = new Subject<TEvent>();
            return subject;
        }

        public IObservable<CollectionAddEvent<T>> ObserveAdd() { return Observe(ref _add); }

        public IObservable<CollectionRemoveEvent<T>> ObserveRemove() { return Observe(ref _remove); }

        /// <summary>
        /// This stub has no Move method and nothing raises _move, so ObserveMove never emits and
        /// only completes on Dispose; in UniRx, Move raises it.
        /// </summary>
        public IObservable<CollectionMoveEvent<T>> ObserveMove() { return Observe(ref _move); }

        public IObservable<CollectionReplaceEvent<T>> ObserveReplace() { return Observe(ref _replace); }

        public IObservable<Unit> ObserveReset() { return Observe(ref _reset); }

        /// <summary>Each change of Count; with notifyCurrentCount the count at subscription comes first.</summary>
        public IObservable<int> ObserveCountChanged(bool notifyCurrentCount = false)
        {
            var changes = Observe(ref _countChanged);
            if (!notifyCurrentCount) return changes;
            return Rx.Defer(() => Rx.StartWith(changes, Count));
        }

        public void Dispose()
        {
            if (_isDisposed) return;
            _isDisposed = true;
            if (_add != null) _add.OnCompleted();
            if (_remove != null) _remove.OnCompleted();
            if (_move != null) _move.OnCompleted();
            if (_replace != null) _replace.OnCompleted();
            if (_reset != null) _reset.OnCompleted();
            if (_countChanged != null) _countChanged.OnCompleted();
        }
    }
}
