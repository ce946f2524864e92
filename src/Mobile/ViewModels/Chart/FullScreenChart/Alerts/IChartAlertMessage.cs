/*
 * A chart alert's display data: its title text and icon.
 */
namespace Mobile.ViewModels.Chart.FullScreenChart.Alerts;

public interface IChartAlertMessage
{
    string Title { get; }
    ChartAlertMessageIcon Icon { get; }
}
