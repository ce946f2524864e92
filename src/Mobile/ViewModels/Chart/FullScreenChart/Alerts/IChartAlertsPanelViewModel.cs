/*
 * Bindable state of a panel showing one chart alert: visibility, title, icon and a hide command.
 */
using System.ComponentModel;
using Core.Binding.Core;

namespace Mobile.ViewModels.Chart.FullScreenChart.Alerts;

public interface IChartAlertsPanelViewModel : INotifyPropertyChanged, IDisposable
{
    bool IsVisible { get; }
    string Title { get; }
    ChartAlertMessageIcon Icon { get; }

    IMobileCommand HideAlertCommand { get; }
}
