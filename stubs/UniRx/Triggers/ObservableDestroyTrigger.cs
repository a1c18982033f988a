// Stand-in for UniRx.Triggers.ObservableDestroyTrigger (UniRx library): the hidden component AddTo
// puts on a GameObject; its OnDestroy disposes everything tied to that object.
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace UniRx.Triggers
{
    public class ObservableDestroyTrigger : MonoBehaviour
    {
        // Kept outside the component's fields, so a clone made by Instantiate starts with none of the
        // original's subscriptions.
        private static readonly ConditionalWeakTable<ObservableDestroyTrigger, CompositeDisposable> Tied =
            new ConditionalWeakTable<ObservableDestroyTrigger, CompositeDisposable>();

        private CompositeDisposable Disposables
        {
            get { return Tied.GetValue(this, _ => new CompositeDisposable()); }
        }

        public void AddDisposableOnDestroy(IDisposable disposable)
        {
            Disposables.Add(disposable);
        }

        private void OnDestroy()
        {
            Disposables.Dispose();
        }
    }
}
