/*
 * Mutable holder for an optional chart date range; null means no range is set.
 */
namespace Mobile.AlgoModel.Chart;

public sealed class ChartJsonContext : IChartJsonContext
{
    public ChartDateRange? ChartDateRange { get; set; }
}
