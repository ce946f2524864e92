/*
 * Each timer's System.Threading.Timer fires on a pool thread and then queues RaiseTick onto the
 * main-thread dispatcher, so Tick handlers run on the main thread. The timer does nothing until
 * Start, which uses Interval as both the first delay and the period. Dispose stops the timer and
 * silences ticks that are already queued.
 */
using System;
using Core.Container;
using Core.Tools.Extensions;
using Core.Tools.Threading.Dispatcher;
using Core.Tools.Timers.Timer;

namespace Core.Tools.Timers.PowerConsumingTimer;

[Export(InstanceKind.Single, typeof(IPowerConsumingMainThreadTimerFactory))]
public sealed class PowerConsumingMainThreadTimerFactory : IPowerConsumingMainThreadTimerFactory
{
    private readonly IMainThreadDispatcher _mainThreadDispatcher;

    public PowerConsumingMainThreadTimerFactory(IMainThreadDispatcher mainThreadDispatcher)
    {
        _mainThreadDispatcher = mainThreadDispatcher;
    }

    public IPowerConsumingMainThreadTimer Create(ScheduleMode scheduleMode)
    {
        return new PowerConsumingMainThreadTimer(_mainThreadDispatcher);
    }

    private sealed class PowerConsumingMainThreadTimer : IPowerConsumingMainThreadTimer
    {
        private readonly IMainThreadDispatcher _mainThreadDispatcher;
        private readonly global::System.Threading.Timer _timer;
        private volatile bool _disposed;

        public PowerConsumingMainThreadTimer(IMainThreadDispatcher mainThreadDispatcher)
        {
            _mainThreadDispatcher = mainThreadDispatcher;
            // This constructor creates the timer stopped. Each callback only queues work, so a
            // slow main thread can build up several pending ticks.
            _timer = new global::System.Threading.Timer(_ => _mainThreadDispatcher.ExecuteAsync(RaiseTick, nameof(PowerConsumingMainThreadTimer)));
        }

        public TimeSpan Interval { get; set; }

        public event Action Tick;

        public void Start()
        {
            // Set Interval before calling Start; a later change takes effect only on the next
            // Start. With 500 ms, the first tick is queued after 500 ms and then every 500 ms.
            // With the default zero, it fires once at once, because a zero period turns off
            // repeating.
            _timer.Change(Interval, Interval);
        }

        public void Dispose()
        {
            // The volatile flag is set before the timer is disposed, so a tick already queued, or
            // queued by a callback still running, sees it and is dropped.
            _disposed = true;
            _timer.Dispose();
        }

        private void RaiseTick()
        {
            // A tick queued before Dispose is dropped.
            if (!_disposed)
            {
                Tick.Raise();
            }
        }
    }
}
