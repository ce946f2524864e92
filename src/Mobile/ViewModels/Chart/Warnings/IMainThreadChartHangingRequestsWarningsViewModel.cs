/*
 * Flags hanging chart requests on the main thread and offers a command to show them.
 */
using Core.Binding.Core;

namespace Mobile.ViewModels.Chart.Warnings;

public interface IMainThreadChartHangingRequestsWarningsViewModel : IDisposable
{
    bool HasHangingRequests { get; }

    IMobileCommand ShowHangingRequestsDialogCommand { get; }
}
