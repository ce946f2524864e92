/*
 * Marks a chart frame period item that carries its period value.
 */
using Mobile.Domain.ChartFrames;

namespace Mobile.ViewModels.Chart.FullScreenChart.Sheet;

public interface IViewModelWithChartFramePeriod : IChartFramePeriodViewModelBase
{
    ChartFramePeriod ChartFramePeriod { get; }
}
