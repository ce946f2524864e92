using Mobile.AlgoModel.Chart;

namespace Mobile.ViewModels.Chart.Settings.Period;

/// <summary>
/// The full period picker of a chart.
/// </summary>
public interface IPeriodSelectorTabbedViewModel : IViewModel, IInitializableViewModel
{
    IChartFramePeriodContext ChartFramePeriodContext { get; }
}
