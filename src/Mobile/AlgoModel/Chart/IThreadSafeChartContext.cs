using Mobile.Domain.Chart;

namespace Mobile.AlgoModel.Chart;

/// <summary>
/// The chart's state that any thread may change.
/// </summary>
public interface IThreadSafeChartContext
{
    /// <summary>
    /// The sheet shown over the chart; null while the chart itself shows.
    /// </summary>
    IValueContext<object> SelectedSheetContext { get; }

    IValueContext<ChartPlotType> ChartPlotTypeContext { get; }
}
