/*
 * Builds a footer view model from the thread-safe chart context, the period context and the JSON
 * context.
 */
using Mobile.AlgoModel.Chart;

namespace Mobile.ViewModels.Chart.FullScreenChart.Sheet;

public interface IChartFramePeriodFooterViewModelFactory
{
    IChartFramePeriodFooterViewModel Create(
        IThreadSafeChartContext threadSafeChartContext,
        IChartFramePeriodContext chartFramePeriodContext,
        IChartJsonContext chartJsonContext);
}
