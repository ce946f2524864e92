/*
 * Creates a favorite period entry for a given ChartFramePeriod, tied to the thread-safe chart
 * context and the period context.
 */
using Mobile.AlgoModel.Chart;
using Mobile.Domain.ChartFrames;

namespace Mobile.ViewModels.Chart.FullScreenChart.Sheet;

public interface IFavoriteChartFramePeriodViewModelFactory
{
    IFavoriteChartFramePeriodViewModel Create(
        ChartFramePeriod chartFramePeriod,
        IThreadSafeChartContext threadSafeChartContext,
        IChartFramePeriodContext chartFramePeriodContext);
}
