namespace Mobile.AlgoModel.Chart;

/// <summary>
/// The chart's settings in the form the chart's web view exchanges.
/// </summary>
public interface IChartJsonContext
{
    /// <summary>
    /// The dates the chart is locked to; null when it follows the scroll.
    /// </summary>
    ChartDateRange? ChartDateRange { get; set; }
}

public sealed record ChartDateRange(DateTime From, DateTime To);
