// Stand-in for UniRx.ReactiveProperty<T> and its interfaces (UniRx library): a value that replays
// itself to each new subscriber and notifies only when it changes (EqualityComparer<T>.Default).
using System;
using System.Collections.Generic;

namespace UniRx
{
    public interface IReadOnlyReactiveProperty<T> : IObservable<T>
    {
        T Value { get; }
        bool HasValue { get; }
    }

    [Serializable]
    public class ReactiveProperty<T> : IReadOnlyReactiveProperty<T>, IDisposable
    {
        private static readonly IEqualityComparer<T> Comparer = EqualityComparer<T>.Default;

        [UnityEngine.SerializeField]
        private T value;

        [NonSerialized]
        private ObserverList<T> _observers;

        [NonSerialized]
        private bool _isDisposed;

        public ReactiveProperty() : this(default(T))
        {
        }

        public ReactiveProperty(T initialValue)
        {
            value = initialValue;
        }

        public T Value
        {
            get { return value; }
            set
            {
                if (Comparer.Equals(this.value, value)) return;
                this.value = value;
                Raise(value);
            }
        }

        public bool HasValue { get { return true; } }

        /// <summary>Sets the value and notifies even when it equals the current one.</summary>
        public void SetValueAndForceNotify(T value)
        {
            this.value = value;
            Raise(value);
        }

        private ObserverList<T> Observers
        {
            get
            {
                if (_observers == null) _observers = new ObserverList<T>();
                return _observers;
            }
        }

        private void Raise(T newValue)
        {
            if (_isDisposed || _observers == null) return;
            _observers.OnNext(newValue);
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            if (observer == null) throw new ArgumentNullException("observer");
            if (_isDisposed)
            {
                observer.OnCompleted();
                return EmptyDisposable.Instance;
            }
            // The current value goes to the new subscriber first, then it joins the list.
            observer.OnNext(value);
            return Observers.Add(observer);
        }

        public void Dispose()
        {
            if (_isDisposed) return;
            _isDisposed = true;
            if (_observers != null) _observers.Terminate(null);
        }

        public override string ToString()
        {
            return value == null ? "(null)" : value.ToString();
        }
    }

    [Serializable]
    public class IntReactiveProperty : ReactiveProperty<int>
    {
        /// <summary>
        /// Only the parameterless constructor exists here, so the value starts at 0; UniRx's
        /// IntReactiveProperty also has one taking an initial value, as do its float and bool
        /// counterparts.
        /// </summary>
        public IntReactiveProperty() { }
    }

    [Serializable]
    public class FloatReactiveProperty : ReactiveProperty<float>
    {
        public FloatReactiveProperty() { }
    }

    [Serializable]
    public class BoolReactiveProperty : ReactiveProperty<bool>
    {
        public BoolReactiveProperty() { }
    }

    internal sealed class EmptyDisposable : IDisposable
    {
        internal static readonly EmptyDisposable Instance = new EmptyDisposable();
        public void Dispose() { }
    }
}
