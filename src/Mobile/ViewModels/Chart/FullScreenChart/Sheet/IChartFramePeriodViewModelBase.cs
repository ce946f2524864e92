namespace Mobile.ViewModels.Chart.FullScreenChart.Sheet;

/// <summary>
/// An item of the period sheet: a period or the footer.
/// </summary>
public interface IChartFramePeriodViewModelBase : IViewModel
{
}
