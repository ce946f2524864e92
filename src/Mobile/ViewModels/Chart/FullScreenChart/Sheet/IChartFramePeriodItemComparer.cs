/*
 * Names the comparer that orders chart frame period items, so the container can inject it.
 */
namespace Mobile.ViewModels.Chart.FullScreenChart.Sheet;

public interface IChartFramePeriodItemComparer : IComparer<IChartFramePeriodViewModelBase>
{
}
