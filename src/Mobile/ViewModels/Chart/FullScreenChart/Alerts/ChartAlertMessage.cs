/*
 * Immutable alert message holding a title and an icon.
 */
namespace Mobile.ViewModels.Chart.FullScreenChart.Alerts;

/// <summary>
/// Equal when both title and icon match.
/// </summary>
public sealed record ChartAlertMessage(string Title, ChartAlertMessageIcon Icon) : IChartAlertMessage;
