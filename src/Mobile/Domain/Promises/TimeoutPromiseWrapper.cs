/*
 * Races the wrapped promise against a main-thread timer. Whichever calls Complete first decides
 * the result; on timeout the result comes from timeoutResultFactory.
 */
using System;
using Core.Tools.Timers.Timer;
using Core.Tools.Timers.PowerConsumingTimer;

namespace Mobile.Domain.Promises;

/// <summary>
/// Completes with the wrapped promise's result, or with the timeout result when the main-thread
/// timer ticks first.
/// </summary>
public class TimeoutPromiseWrapper<T> : Promise<T> where T : IPromiseResult
{
    private readonly object _completionLock = new();
    private readonly IPowerConsumingMainThreadTimer _timer;
    private readonly Func<T> _timeoutResultFactory;

    public TimeoutPromiseWrapper(IPromise<T> promise, IPowerConsumingMainThreadTimerFactory timerFactory,
        TimeSpan timeoutInterval, Func<T> timeoutResultFactory)
    {
        _timeoutResultFactory = timeoutResultFactory;
        // The timer is periodic, but Complete disposes it on the first call, whether that call
        // comes from a tick or from the wrapped promise.
        _timer = timerFactory.Create(ScheduleMode.Periodic);
        _timer.Interval = timeoutInterval;
        _timer.Tick += OnTimeout;
        _timer.Start();
        promise.OnCompleted(Complete);
    }

    private void OnTimeout()
    {
        Complete(_timeoutResultFactory());
    }

    private void Complete(T result)
    {
        // The lock and the IsCompleted check let only the first source raise. The later one just
        // disposes the timer again, so RaiseCompleted never logs its already-completed error.
        lock (_completionLock)
        {
            _timer.Dispose();

            if (!IsCompleted)
            {
                RaiseCompleted(result);
            }
        }
    }
}
