/*
 * One favorite chart period entry with a title, a selected flag and a click command.
 */
using Core.Binding.Core;
using Core.Tools.NotifyPropertyChanged;

namespace Mobile.ViewModels.Chart.FullScreenChart.Sheet;

public interface IFavoriteChartFramePeriodViewModel : IViewModelWithChartFramePeriod
{
    IMobileCommand ClickCommand { get; }
    string Title { get; }
    bool IsSelected { get; }
}
