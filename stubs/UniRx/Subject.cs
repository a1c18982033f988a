// Stand-in for UniRx.Subject<T> (UniRx library): a hot stream the owner pushes values into;
// hands on to System.Reactive's Subject<T>.
using System;

namespace UniRx
{
    public sealed class Subject<T> : IObserver<T>, IObservable<T>, IDisposable
    {
        private readonly System.Reactive.Subjects.Subject<T> _inner = new System.Reactive.Subjects.Subject<T>();

        public void OnNext(T value) { _inner.OnNext(value); }
        public void OnError(Exception error) { _inner.OnError(error); }
        public void OnCompleted() { _inner.OnCompleted(); }
        public IDisposable Subscribe(IObserver<T> observer) { return _inner.Subscribe(observer); }
        public void Dispose() { _inner.Dispose(); }
    }
}
