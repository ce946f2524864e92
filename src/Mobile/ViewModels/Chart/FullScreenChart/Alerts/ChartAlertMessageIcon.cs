/*
 * Icons a chart alert can show: magnet modes, pin state, trade events.
 */
namespace Mobile.ViewModels.Chart.FullScreenChart.Alerts;

public enum ChartAlertMessageIcon
{
    MagnetDisabled,
    MagnetWeak,
    MagnetStrong,
    Pinned,
    Unpinned,

    TP,
    SL,
    Buy,
    Sell
}
