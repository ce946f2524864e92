/*
 * UI-thread holder that exposes the main-thread hanging-requests warnings view model.
 */
namespace Mobile.ViewModels.Chart.Warnings;

public interface IUIThreadChartHangingRequestsWarningsViewModel : IDisposable
{
    IMainThreadChartHangingRequestsWarningsViewModel MainThreadViewModel { get; }
}
