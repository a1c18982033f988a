// Stand-in for UniRx.Triggers.ObservableDestroyTrigger (UniRx library): the hidden component AddTo
// puts on a GameObject; its OnDestroy disposes everything tied to that object.
using System;
using System.Collections.Generic;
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

        // Triggers put on inactive objects get no Awake, so no OnDestroy either (as in Unity); each
        // frame these are checked until they wake up or their object is gone, as UniRx does.
        private static readonly List<ObservableDestroyTrigger> Sleeping = new List<ObservableDestroyTrigger>();
        private static bool _watching;

        private bool _awake;

        private CompositeDisposable Disposables
        {
            get { return Tied.GetValue(this, _ => new CompositeDisposable()); }
        }

        public void AddDisposableOnDestroy(IDisposable disposable)
        {
            Disposables.Add(disposable);
            if (!_awake) Watch(this);
        }

        private void Awake()
        {
            _awake = true;
        }

        private void OnDestroy()
        {
            Disposables.Dispose();
        }

        private static void Watch(ObservableDestroyTrigger trigger)
        {
            lock (Sleeping)
            {
                if (!Sleeping.Contains(trigger)) Sleeping.Add(trigger);
                if (_watching) return;
                _watching = true;
            }
            EngineLoop.FrameStarted += CheckSleeping;
        }

        private static void CheckSleeping()
        {
            ObservableDestroyTrigger[] triggers;
            lock (Sleeping) triggers = Sleeping.ToArray();
            foreach (var trigger in triggers)
            {
                if (trigger != null && !trigger._awake) continue;
                if (trigger == null) trigger.Disposables.Dispose();
                lock (Sleeping) Sleeping.Remove(trigger);
            }
        }
    }
}
