/*
 * ExecuteAsync wraps each action with a completion source and pushes it onto a priority queue
 * under one lock. The worker thread started by Start waits on that lock's monitor, takes the best
 * item and runs it outside the lock. Run installs a synchronization context whose Post queues
 * continuations at Normal priority. Dispose only sets a flag and wakes the worker. A single
 * instance can serve as either the main-thread or the UI-thread dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Core.Tools.Application.Instrumentation.Log;
using Core.Tools.Cancellation;
using Core.Tools.Threading.Asserts;

namespace Core.Tools.Threading.Dispatcher;

/// <summary>
/// Owns one thread of the given kind and runs the queued actions on it, one at a time, by
/// priority. Actions queued before Start wait for it. Code awaited on the thread resumes on it.
/// </summary>
public sealed class SingleThreadDispatcher : IMainThreadDispatcher, IUIThreadDispatcher, IDisposable
{
    private static readonly ILogger _logger = LoggerFactory.GetClassLogger(nameof(SingleThreadDispatcher));

    /// <summary>
    /// Guards _queue, _sequence and _stopped. It is also the monitor the worker waits on.
    /// </summary>
    private readonly object _lock = new();
    private readonly PriorityQueue<QueuedAction, (int Priority, long Sequence)> _queue = new();
    private readonly ThreadKind _threadKind;
    /// <summary>
    /// Increases with every enqueue, so actions with equal priority run in the order they were
    /// queued.
    /// </summary>
    private long _sequence;
    private bool _stopped;
    private Thread _thread;

    public SingleThreadDispatcher(ThreadKind threadKind)
    {
        _threadKind = threadKind;
    }

    public void Start()
    {
        // A background thread does not keep the process alive while it waits for work.
        _thread = new Thread(Run) { IsBackground = true, Name = _threadKind + " thread" };
        _thread.Start();
    }

    public Task ExecuteAsync(Action action, string name = null, DispatcherPriority priority = DispatcherPriority.Normal,
        IPublicCancellationToken cancellationToken = null)
    {
        var queuedAction = new QueuedAction(action, name, cancellationToken ?? PublicCancellationToken.None);

        lock (_lock)
        {
            // PriorityQueue dequeues the smallest key, and tuples compare priority first. Negating
            // the priority makes a higher priority run first. For example, priorities that cast to
            // 2 and 1 give keys -2 and -1, so the first runs first. Between equal priorities,
            // sequence 5 runs before sequence 6.
            _queue.Enqueue(queuedAction, (-(int)priority, _sequence++));
            // Wakes the worker if it is blocked in Monitor.Wait.
            Monitor.Pulse(_lock);
        }

        return queuedAction.Completion.Task;
    }

    public void Dispose()
    {
        lock (_lock)
        {
            // Actions still queued are never run, so their tasks do not complete. An action that
            // is already running finishes first.
            _stopped = true;
            Monitor.PulseAll(_lock);
        }
    }

    private void Run()
    {
        // Sets this thread's kind for ThreadAssert before any action runs.
        ThreadAssert.CurrentThreadKind = _threadKind;
        // Once this context is set, awaits in actions resume through Post, which queues them back
        // here.
        SynchronizationContext.SetSynchronizationContext(new DispatcherSynchronizationContext(this));

        while (true)
        {
            QueuedAction queuedAction;

            lock (_lock)
            {
                // Conditions are rechecked after each wake, so a pulse that finds no work just
                // waits again.
                while (_queue.Count == 0 && !_stopped)
                {
                    Monitor.Wait(_lock);
                }

                // Stopping takes precedence over pending work: after Dispose the loop exits even
                // with items left in the queue.
                if (_stopped)
                {
                    return;
                }

                queuedAction = _queue.Dequeue();
            }

            // Runs outside the lock, so an action can queue more work without deadlocking. Such
            // work is queued, never run inline.
            queuedAction.Execute();
        }
    }

    private sealed class DispatcherSynchronizationContext(SingleThreadDispatcher dispatcher) : SynchronizationContext
    {
        public override void Post(SendOrPostCallback callback, object state)
        {
            // The returned task is dropped. A failing callback is logged by QueuedAction, and its
            // exception goes on that dropped task.
            dispatcher.ExecuteAsync(() => callback(state), nameof(Post));
        }

        public override SynchronizationContext CreateCopy()
        {
            // Returns the same instance because the context keeps no per-copy state.
            return this;
        }
    }

    private sealed class QueuedAction(Action action, string name, IPublicCancellationToken cancellationToken)
    {
        /// <summary>
        /// RunContinuationsAsynchronously keeps awaiting code from continuing inline on the
        /// dispatcher thread inside Execute.
        /// </summary>
        public TaskCompletionSource Completion { get; } = new(TaskCreationOptions.RunContinuationsAsynchronously);

        public void Execute()
        {
            // Cancellation is checked only here, just before running. Cancelling once the action
            // has started does not stop it.
            if (cancellationToken.IsCanceled)
            {
                Completion.SetCanceled();
                return;
            }

            try
            {
                action();
                Completion.SetResult();
            }
            catch (Exception ex)
            {
                // The exception is logged and stored on the task instead of escaping, so one
                // failing action does not end the Run loop.
                _logger.Warn(ex, "Dispatched action failed: " + name);
                Completion.SetException(ex);
            }
        }
    }
}
