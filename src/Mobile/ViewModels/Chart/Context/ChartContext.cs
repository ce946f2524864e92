using Mobile.AlgoModel.Chart;
using Mobile.ViewModels.Chart.Animations;
using Mobile.ViewModels.Chart.Context.ViewPort;

namespace Mobile.ViewModels.Chart.Context;

/// <summary>
/// The state of one chart. It opens on the bars from the start of the day, one minute each.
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

    public IViewPort ViewPort { get; } = new ViewPort.ViewPort(0, DateTime.UtcNow.Date);

    public ZoomParameters ZoomParameters { get; set; } = new(10, TimeSpan.FromMinutes(1));

    public FlingEffect FlingEffect { get; } = new();

    public ScrollState ScrollState { get; } = new();

    public IChartJsonContext ChartJsonContext { get; } = new ChartJsonContext();
}
