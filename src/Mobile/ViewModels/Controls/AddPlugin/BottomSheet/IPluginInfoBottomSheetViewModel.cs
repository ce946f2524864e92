/*
 * Bottom sheet showing one plugin's info, combining the shared bottom sheet, navigation, title,
 * analytics, disposal and initialization contracts.
 */
using Core.Tools.NotifyPropertyChanged;
using Mobile.ViewModels.Base;
using Mobile.ViewModels.Services.Analytic;
using Mobile.ViewModels.Services.Navigation;

namespace Mobile.ViewModels.Controls.AddPlugin.BottomSheet;

public interface IPluginInfoBottomSheetViewModel : IBottomSheetViewModel, INavigatableViewModel, IViewModel, ITitleProvider, IAnalyticIdProvider, IDisposable, IInitializableViewModel
{
    PluginInfo PluginInfo { get; }
}
