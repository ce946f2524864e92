/*
 * Builds the period sheet view model from the same three chart contexts the footer factory takes.
 */
using Mobile.AlgoModel.Chart;

namespace Mobile.ViewModels.Chart.FullScreenChart.Sheet;

public interface IChartFramePeriodSheetViewModelFactory
{
    IChartFramePeriodSheetViewModel Create(
        IThreadSafeChartContext threadSafeChartContext,
        IChartFramePeriodContext chartFramePeriodContext,
        IChartJsonContext chartJsonContext);
}
