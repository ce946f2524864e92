using System.Collections.Generic;
using Mobile.Domain.Persistence;

namespace Mobile.Domain.Chart;

public class FavoriteChartFramePeriodsMemento : IRootMemento
{
    public List<ChartFramePeriodMemento> Periods { get; set; } = new();
}

/// <summary>
/// A period as its kind's name and its value (a time frame's number for the time frame kinds).
/// </summary>
public class ChartFramePeriodMemento
{
    public string Kind { get; set; }

    public int Value { get; set; }
}
