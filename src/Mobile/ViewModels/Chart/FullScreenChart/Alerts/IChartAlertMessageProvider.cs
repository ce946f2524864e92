/*
 * Exposes an event that hands subscribers each newly added alert message.
 */
namespace Mobile.ViewModels.Chart.FullScreenChart.Alerts;

public interface IChartAlertMessageProvider
{
    event Action<IChartAlertMessage> MessageAdded;
}
