/*
 * Requests a chart alert built from a title and an icon.
 */
namespace Mobile.ViewModels.Chart.FullScreenChart.Alerts;

public interface IChartAlertMessageService
{
    void ShowAlert(string title, ChartAlertMessageIcon icon);
}
