/*
 * Bottom sheet with one plugin's settings: its PluginInfo, a settable enabled flag, an icon, and
 * three settable check flags for general, symbol overview and new order. Each flag has its own
 * toggle command, and separate commands cover info and reorder. It shares the bottom sheet,
 * navigation, title, analytics, disposal and initialization contracts of the other plugin sheets.
 */
using Core.Binding.Core;
using Core.Tools.NotifyPropertyChanged;
using Mobile.ViewModels.Base;
using Mobile.ViewModels.Services.Analytic;
using Mobile.ViewModels.Services.Navigation;

namespace Mobile.ViewModels.Controls.AddPlugin.BottomSheet;

public interface IPluginSettingsBottomSheetViewModel : IBottomSheetViewModel, INavigatableViewModel, IViewModel, ITitleProvider, IAnalyticIdProvider, IDisposable, IInitializableViewModel
{
    PluginInfo PluginInfo { get; }

    bool IsEnabled { get; set; }

    PluginButtonIcon Icon { get; }

    bool IsGeneralChecked { get; set; }

    bool IsSymbolOverviewChecked { get; set; }

    bool IsNewOrderChecked { get; set; }

    IMobileCommand InfoCommand { get; }

    IMobileCommand ReorderCommand { get; }

    IMobileCommand GeneralToggleCommand { get; }

    IMobileCommand SymbolOverviewToggleCommand { get; }

    IMobileCommand NewOrderToggleCommand { get; }
}
