/*
 * Exposes the chart frame period context to a tabbed period selector. Initialization completes at
 * once with nothing to do, and the view model reports that a second initialization is not allowed.
 */
using Mobile.AlgoModel.Chart;

namespace Mobile.ViewModels.Chart.Settings.Period;

public sealed class PeriodSelectorTabbedViewModel : ViewModel, IPeriodSelectorTabbedViewModel
{
    public PeriodSelectorTabbedViewModel(IChartFramePeriodContext chartFramePeriodContext, IChartJsonContext chartJsonContext)
    {
        ChartFramePeriodContext = chartFramePeriodContext;
    }

    public IChartFramePeriodContext ChartFramePeriodContext { get; }

    public bool IsSecondInitializationAllowed => false;

    public Task InitializeAsync(object parameter)
    {
        return Task.CompletedTask;
    }
}
