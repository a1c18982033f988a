// Stand-in for UniRx.ObservableExtensions (UniRx library): Subscribe with plain callbacks; an error
// with no onError callback is rethrown, as in UniRx.
using System;

namespace UniRx
{
    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
        {
            return global::System.ObservableExtensions.Subscribe(source, onNext);
        }
    }
}
