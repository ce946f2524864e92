/*
 * Footer entry of the period sheet, sharing the period item base, with a navigation command for
 * clicks.
 */
using Core.Tools.NotifyPropertyChanged;
using Mobile.ViewModels.Commands.Navigation;

namespace Mobile.ViewModels.Chart.FullScreenChart.Sheet;

public interface IChartFramePeriodFooterViewModel : IChartFramePeriodViewModelBase, IDisposable, IViewModel
{
    INavigationCommand ClickCommand { get; }
}
