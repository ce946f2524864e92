using Mobile.AlgoModel.Chart;
using Mobile.Domain.Chart;

namespace Mobile.ViewModels.Chart.Context;

/// <summary>
/// The state of one chart.
/// </summary>
public sealed class ChartContext : IChartContext, IThreadSafeChartContext
{
    public ChartContext(IChartSymbolWrapper symbolWrapper)
    {
        SymbolWrapper = symbolWrapper;
    }

    public IChartSymbolWrapper SymbolWrapper { get; }

    public IValueContext<object> SelectedSheetContext { get; } = new ValueContext<object>(null);

    public IValueContext<ChartPlotType> ChartPlotTypeContext { get; } = new ValueContext<ChartPlotType>(ChartPlotType.Candlestick);
}
