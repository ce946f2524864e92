/*
 * The state a chart's view models share: its symbol, view port, zoom, fling and scroll state, and
 * the chart's JSON context.
 */
using Mobile.AlgoModel.Chart;
using Mobile.ViewModels.Chart.Animations;
using Mobile.ViewModels.Chart.Context.ViewPort;

namespace Mobile.ViewModels.Chart.Context;

public interface IChartContext
{
    /// <summary>
    /// The chart's main symbol.
    /// </summary>
    IChartSymbolWrapper SymbolWrapper { get; }

    IViewPort ViewPort { get; }
    ZoomParameters ZoomParameters { get; }
    FlingEffect FlingEffect { get; }
    ScrollState ScrollState { get; }
    IChartJsonContext ChartJsonContext { get; }
}
