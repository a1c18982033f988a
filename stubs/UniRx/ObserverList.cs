// Stand-in helper for the UniRx library: the subscriber list behind ReactiveProperty and
// ReadOnlyReactiveProperty (notifies in subscription order; an observer removed mid-notification is skipped).
using System;
using System.Collections.Generic;

namespace UniRx
{
    internal sealed class ObserverList<T>
    {
        private readonly List<Entry> _entries = new List<Entry>();

        internal sealed class Entry : IDisposable
        {
            internal readonly IObserver<T> Observer;
            internal volatile bool Removed;
            private readonly ObserverList<T> _owner;

            internal Entry(ObserverList<T> owner, IObserver<T> observer)
            {
                _owner = owner;
                Observer = observer;
            }

            public void Dispose()
            {
                if (Removed) return;
                Removed = true;
                lock (_owner._entries) _owner._entries.Remove(this);
            }
        }

        internal IDisposable Add(IObserver<T> observer)
        {
            var entry = new Entry(this, observer);
            lock (_entries) _entries.Add(entry);
            return entry;
        }

        private Entry[] Snapshot()
        {
            lock (_entries) return _entries.ToArray();
        }

        internal void OnNext(T value)
        {
            foreach (var entry in Snapshot())
            {
                if (!entry.Removed) entry.Observer.OnNext(value);
            }
        }

        /// <summary>Ends every subscription: each observer gets OnCompleted (or OnError) once and is dropped.</summary>
        internal void Terminate(Exception error)
        {
            Entry[] entries;
            lock (_entries)
            {
                entries = _entries.ToArray();
                _entries.Clear();
            }
            foreach (var entry in entries)
            {
                if (entry.Removed) continue;
                entry.Removed = true;
                if (error != null) entry.Observer.OnError(error);
                else entry.Observer.OnCompleted();
            }
        }
    }
}
