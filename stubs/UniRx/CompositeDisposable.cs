// Stand-in for UniRx.CompositeDisposable (UniRx library): a group of subscriptions disposed together;
// anything added after Dispose is disposed at once.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UniRx
{
    public sealed class CompositeDisposable : ICollection<IDisposable>, IDisposable
    {
        private readonly List<IDisposable> _items = new List<IDisposable>();
        private bool _isDisposed;

        public int Count { get { lock (_items) return _items.Count; } }

        public bool IsReadOnly { get { return false; } }

        public void Add(IDisposable item)
        {
            if (item == null) throw new ArgumentNullException("item");
            bool disposeNow;
            lock (_items)
            {
                disposeNow = _isDisposed;
                if (!disposeNow) _items.Add(item);
            }
            if (disposeNow) item.Dispose();
        }

        /// <summary>
        /// Remove(null) returns false here, since Add never stores null; UniRx throws
        /// ArgumentNullException for a null item, both here and in Contains.
        /// </summary>
        public bool Remove(IDisposable item)
        {
            bool removed;
            lock (_items) removed = _items.Remove(item);
            if (removed) item.Dispose();
            return removed;
        }

        public void Clear()
        {
            IDisposable[] items;
            lock (_items)
            {
                items = _items.ToArray();
                _items.Clear();
            }
            foreach (var item in items) item.Dispose();
        }

        public void Dispose()
        {
            lock (_items)
            {
                if (_isDisposed) return;
                _isDisposed = true;
            }
            Clear();
        }

        public bool Contains(IDisposable item) { lock (_items) return _items.Contains(item); }

        public void CopyTo(IDisposable[] array, int arrayIndex) { lock (_items) _items.CopyTo(array, arrayIndex); }

        public IEnumerator<IDisposable> GetEnumerator()
        {
            IDisposable[] items;
            lock (_items) items = _items.ToArray();
            return ((IEnumerable<IDisposable>)items).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
