// Stand-in for UniRx's Scheduler.MainThread (UniRx library): a scheduler on the engine's frame loop.
// Its clock is advanced by Time.deltaTime (scaled, so frozen while Time.timeScale is 0) each time
// UnityEngine.EngineLoop.FrameStarted is raised, and due work runs then, on the frame loop's thread.
using System;
using System.Collections.Generic;
using System.Reactive.Concurrency;

namespace UniRx
{
    public static class Scheduler
    {
        /// <summary>Scaled frame time; the default of Delay, Throttle and Timer.</summary>
        public static IScheduler MainThread { get { return FrameTimeScheduler.Instance; } }
    }

    internal sealed class FrameTimeScheduler : IScheduler
    {
        internal static readonly FrameTimeScheduler Instance = new FrameTimeScheduler();

        private static readonly DateTimeOffset Epoch = new DateTimeOffset(2000, 1, 1, 0, 0, 0, TimeSpan.Zero);

        // A due time this close to the clock counts as reached, so float frame steps that add up to
        // a hair under the delay (3 x 1/30 s against 0.1 s) do not cost a whole extra frame.
        private const long ToleranceTicks = TimeSpan.TicksPerMillisecond / 10;

        private readonly object _gate = new object();
        private readonly List<WorkItem> _queue = new List<WorkItem>(); // sorted by due time, then order of scheduling
        private long _clockTicks;

        private FrameTimeScheduler()
        {
            UnityEngine.EngineLoop.FrameStarted += OnFrameStarted;
        }

        public DateTimeOffset Now
        {
            get { lock (_gate) return Epoch.AddTicks(_clockTicks); }
        }

        public IDisposable Schedule<TState>(TState state, Func<IScheduler, TState, IDisposable> action)
        {
            return Enqueue(TimeSpan.Zero, () => action(this, state));
        }

        public IDisposable Schedule<TState>(TState state, TimeSpan dueTime, Func<IScheduler, TState, IDisposable> action)
        {
            return Enqueue(dueTime, () => action(this, state));
        }

        public IDisposable Schedule<TState>(TState state, DateTimeOffset dueTime, Func<IScheduler, TState, IDisposable> action)
        {
            return Enqueue(dueTime - Now, () => action(this, state));
        }

        private IDisposable Enqueue(TimeSpan dueTime, Func<IDisposable> run)
        {
            lock (_gate)
            {
                long delay = Math.Max(0L, dueTime.Ticks);
                var item = new WorkItem(this, _clockTicks + delay, run);
                int index = _queue.Count;
                while (index > 0 && _queue[index - 1].DueTicks > item.DueTicks) index--;
                _queue.Insert(index, item);
                return item;
            }
        }

        private void OnFrameStarted()
        {
            Advance(TimeSpan.FromSeconds(UnityEngine.Time.deltaTime));
        }

        /// <summary>Moves the clock on and runs, in due order, every piece of work that is due by then.</summary>
        internal void Advance(TimeSpan elapsed)
        {
            lock (_gate)
            {
                if (elapsed > TimeSpan.Zero) _clockTicks += elapsed.Ticks;
            }
            while (true)
            {
                WorkItem next = null;
                lock (_gate)
                {
                    if (_queue.Count > 0 && _queue[0].DueTicks <= _clockTicks + ToleranceTicks)
                    {
                        next = _queue[0];
                        _queue.RemoveAt(0);
                        // Work taken within the tolerance moves the clock up to its due time, so
                        // operators that check the clock see their time as reached.
                        if (next.DueTicks > _clockTicks) _clockTicks = next.DueTicks;
                    }
                }
                if (next == null) break;
                try
                {
                    next.Run();
                }
                catch (Exception e)
                {
                    // As on Unity's main-thread dispatcher: the error is logged and the frame goes on.
                    UnityEngine.Debug.LogError(e.ToString());
                }
            }
        }

        private void Remove(WorkItem item)
        {
            lock (_gate) _queue.Remove(item);
        }

        private sealed class WorkItem : IDisposable
        {
            internal readonly long DueTicks;
            private readonly FrameTimeScheduler _owner;
            private Func<IDisposable> _run;
            private IDisposable _result;
            private bool _disposed;

            internal WorkItem(FrameTimeScheduler owner, long dueTicks, Func<IDisposable> run)
            {
                _owner = owner;
                DueTicks = dueTicks;
                _run = run;
            }

            internal void Run()
            {
                Func<IDisposable> run;
                lock (this)
                {
                    if (_disposed) return;
                    run = _run;
                    _run = null;
                }
                var result = run();
                bool disposeNow;
                lock (this)
                {
                    _result = result;
                    disposeNow = _disposed;
                }
                if (disposeNow && result != null) result.Dispose();
            }

            public void Dispose()
            {
                IDisposable result;
                lock (this)
                {
                    if (_disposed) return;
                    _disposed = true;
                    result = _result;
                    _run = null;
                }
                _owner.Remove(this);
                if (result != null) result.Dispose();
            }
        }
    }
}
