/*
 * Holds the current chart frame period behind a lock so any thread can read or replace it. After
 * each set, it queues the UpdatedInMainThread event on the main-thread dispatcher, so listeners
 * are notified on the main thread.
 */
using System;
using Core.Tools.Threading.Dispatcher;
using Mobile.Domain.ChartFrames;

namespace Mobile.AlgoModel.Chart;

public sealed class ChartFramePeriodContext : IChartFramePeriodContext
{
    private readonly IMainThreadDispatcher _mainThreadDispatcher;
    private readonly object _lock = new();
    private ChartFramePeriod _chartFramePeriod;

    public ChartFramePeriodContext(IMainThreadDispatcher mainThreadDispatcher, ChartFramePeriod chartFramePeriod)
    {
        _mainThreadDispatcher = mainThreadDispatcher;
        _chartFramePeriod = chartFramePeriod;
    }

    public ChartFramePeriod ChartFramePeriod
    {
        get
        {
            lock (_lock)
            {
                return _chartFramePeriod;
            }
        }
        set
        {
            lock (_lock)
            {
                _chartFramePeriod = value;
            }

            // Queued on every set, even when the value does not change. The event carries no
            // value, so handlers read the property, which may already hold the value of a later
            // set.
            _mainThreadDispatcher.ExecuteAsync(() => UpdatedInMainThread?.Invoke(), nameof(ChartFramePeriodContext));
        }
    }

    public event Action UpdatedInMainThread;
}
