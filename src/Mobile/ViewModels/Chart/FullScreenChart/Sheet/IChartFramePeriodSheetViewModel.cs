/*
 * Period sheet whose items sit in a UI-thread collection, with a settable selected item.
 */
using Core.Tools.NotifyPropertyChanged;
using Mobile.ViewModels.Instrumentation.Collections;

namespace Mobile.ViewModels.Chart.FullScreenChart.Sheet;

public interface IChartFramePeriodSheetViewModel : IDisposable, IViewModel
{
    UIThreadCollection<IChartFramePeriodViewModelBase> Items { get; }
    IViewModel SelectedItem { get; set; }
}
