// Stand-in for UniRx.ReadOnlyReactiveProperty<T> (UniRx library): follows a source stream from the
// moment it is made, keeps the latest value, replays it to new subscribers, skips repeats.
using System;
using System.Collections.Generic;

namespace UniRx
{
    public class ReadOnlyReactiveProperty<T> : IReadOnlyReactiveProperty<T>, IDisposable
    {
        private static readonly IEqualityComparer<T> Comparer = EqualityComparer<T>.Default;

        private readonly ObserverList<T> _observers = new ObserverList<T>();
        private readonly IDisposable _sourceSubscription;
        private T _latestValue;
        private bool _hasValue;
        private bool _isStopped;
        private Exception _error;

        public ReadOnlyReactiveProperty(IObservable<T> source)
        {
            _sourceSubscription = source.Subscribe(new SourceObserver(this));
        }

        public ReadOnlyReactiveProperty(IObservable<T> source, T initialValue)
        {
            _latestValue = initialValue;
            _hasValue = true;
            _sourceSubscription = source.Subscribe(new SourceObserver(this));
        }

        public T Value { get { return _latestValue; } }

        public bool HasValue { get { return _hasValue; } }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            if (observer == null) throw new ArgumentNullException("observer");
            // After the source fails, a new subscriber here gets the latest value and then
            // OnError; UniRx sends only OnError in that case.
            if (_hasValue) observer.OnNext(_latestValue);
            if (_isStopped)
            {
                if (_error != null) observer.OnError(_error);
                else observer.OnCompleted();
                return EmptyDisposable.Instance;
            }
            return _observers.Add(observer);
        }

        public void Dispose()
        {
            if (_isStopped) return;
            _isStopped = true;
            if (_sourceSubscription != null) _sourceSubscription.Dispose();
            _observers.Terminate(null);
        }

        public override string ToString()
        {
            return _latestValue == null ? "(null)" : _latestValue.ToString();
        }

        private void OnSourceNext(T value)
        {
            if (_isStopped) return;
            if (_hasValue && Comparer.Equals(_latestValue, value)) return;
            _latestValue = value;
            _hasValue = true;
            _observers.OnNext(value);
        }

        private void OnSourceStop(Exception error)
        {
            if (_isStopped) return;
            _isStopped = true;
            _error = error;
            _observers.Terminate(error);
        }

        private sealed class SourceObserver : IObserver<T>
        {
            private readonly ReadOnlyReactiveProperty<T> _parent;

            public SourceObserver(ReadOnlyReactiveProperty<T> parent) { _parent = parent; }

            public void OnNext(T value) { _parent.OnSourceNext(value); }
            public void OnError(Exception error) { _parent.OnSourceStop(error); }
            public void OnCompleted() { _parent.OnSourceStop(null); }
        }
    }
}
