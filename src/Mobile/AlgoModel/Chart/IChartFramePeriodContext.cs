using System;
using Mobile.Domain.ChartFrames;

namespace Mobile.AlgoModel.Chart;

/// <summary>
/// The chart's period; a change is announced on the main thread.
/// </summary>
public interface IChartFramePeriodContext
{
    ChartFramePeriod ChartFramePeriod { get; set; }

    event Action UpdatedInMainThread;
}
