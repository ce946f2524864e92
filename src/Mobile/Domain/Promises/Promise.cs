/*
 * A thread-safe, single-shot result holder. Every handler runs exactly once with the stored value,
 * whether it subscribed before or after completion. One lock guards the handler list, IsCompleted
 * and Result against subscribing, completing and cancelling threads.
 */
using System;
using System.Threading;
using Core.Tools.Application.Instrumentation.Log;

namespace Mobile.Domain.Promises;

/// <summary>
/// Completed by its owner through RaiseCompleted. Once its cancellation token is cancelled it
/// drops its handlers and no longer completes.
/// </summary>
public class Promise<T> : IPromise<T> where T : IPromiseResult
{
    private static readonly ILogger _logger = LoggerFactory.GetClassLogger("Promise");

    private readonly object _lock = new();
    private readonly CancellationToken _cancellationToken;
    private Action<T> _completed;

    public Promise() : this(CancellationToken.None)
    {
    }

    public Promise(CancellationToken cancellationToken)
    {
        _cancellationToken = cancellationToken;
        // If the token is already cancelled, CancellationToken.Register runs this callback at
        // once, so such a promise starts with no handlers. With CancellationToken.None the
        // callback is never called.
        cancellationToken.Register(() =>
        {
            lock (_lock)
            {
                _completed = null;
            }
        });
    }

    public bool IsCompleted { get; private set; }
    public T Result { get; private set; }

    public event Action<T> Completed
    {
        add
        {
            lock (_lock)
            {
                if (_cancellationToken.IsCancellationRequested)
                {
                    return;
                }

                // Before completion the handler is queued. After completion it is called below
                // with the stored Result, outside the lock, so handler code never runs while the
                // lock is held.
                if (!IsCompleted)
                {
                    _completed += value;
                    return;
                }
            }

            value(Result);
        }
        remove
        {
            lock (_lock)
            {
                _completed -= value;
            }
        }
    }

    public void RaiseCompleted(T result)
    {
        Action<T> completed;

        lock (_lock)
        {
            // A second completion is logged and ignored, and the first result stays.
            if (IsCompleted)
            {
                _logger.DevError($"{GetType().Name} is already completed");
                return;
            }

            if (_cancellationToken.IsCancellationRequested)
            {
                return;
            }

            IsCompleted = true;
            Result = result;
            // Handlers are taken and cleared under the lock and invoked after it. A subscriber
            // that races with completion is therefore either in this copy or sees IsCompleted and
            // runs itself: never both, never neither.
            completed = _completed;
            _completed = null;
        }

        completed?.Invoke(result);
    }
}
